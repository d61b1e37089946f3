<%@ Application Codebehind="Global.asax.cs" Inherits="HrmsApi.WebApiApplication" Language="C#" %>
