/*
 * Holds login form fields and checks them through the Focus security layer. CheckCredentials sends
 * LoginName, Password, the process's domain and machine name, the current local time and the
 * company id that Utils.GetCompanyId resolves from CompanyCode to Users.Login. It marks the call
 * as coming from the web service and returns the LoginStruct it gets back. The remember-me,
 * language, outlet, counter, client IP and session fields are not read by the methods shown.
 */
using System;
using Focus.Web.Focus8.Areas.Recruit.Models;
using Focus.Web.Focus8;
using System.Web.Http;
using Focus.HRMS.Service;
using Focus.Web.Mvc.Focus8.Areas.Common.Controllers;
using Newtonsoft.Json;
using Focus.Web.Mvc;
using System.Web.Security;
using System.Security.Principal;
using Focus.Security.Web;
using Focus.Web.Mvc.Session;
using Focus.Common.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.Infrastructure;
using Focus.Web.Focus8.Areas.ESS.Controllers;
using Focus.Web.Focus8.Areas.ESS.Models;

namespace HrmsApi.Models
{
    using System;
    using System.Web;
    using FocusReg;

    public class LoginViewModel
    {
        public string LoginName { get; set; }
        public string Password { get; set; }
        public bool RememberMe { get; set; }
        public int iRememberMe { get; set; }
        public int Language { get; set; }
        public int AltLanguage { get; set; }
        public string CompanyCode { get; set; }
        public string OutletCode { get; set; }
        public string CounterCode { get; set; }
        public string ClientIP { get; set; }
        public string sSessionId { get; set; }
        public int IsEssLogin { get; set; }

        /// <summary>
        /// Check Credentials
        /// </summary>
        /// <returns></returns>
        public Focus.Security.DataStructs.LoginStruct CheckCredentials()
        {
            Focus.Security.DataStructs.LoginStruct result=new Focus.Security.DataStructs.LoginStruct();
            // Login runs before the try block, so any exception it or GetCompanyId throws goes
            // straight to the caller. The null, empty-string and zero arguments are passed exactly
            // as they stand.
            result = new Focus.Security.BL.Users().Login(LoginName, Password, System.Environment.UserDomainName, System.Environment.MachineName, DateTime.Now, null, "", Utils.GetCompanyId(this.CompanyCode), 0, 0, Focus.Security.DataStructs.LoginFrom.WebService);

            try
            {
                return result;
            }
            catch (Exception ex)
            {
                return result;
            }
        }
        /// <summary>
        /// Method to log out
        /// </summary>
        public void Logout()
        {
            Focus.Security.DataStructs.LoginStruct result = new Focus.Security.DataStructs.LoginStruct();
        }
     
    }
}
