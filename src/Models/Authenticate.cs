/*
 * Signs a user in to the HRMS API and records the result in the ASP.NET session, in cookies and in
 * the shared static FAppContext. GetAuthenticate is the entry point. It first sets a language
 * cookie. It then either checks ESS credentials through EssMenus or hands the check to
 * LoginViewModel.CheckCredentials. On success it issues a forms-authentication cookie through
 * CreateTicket. For non-ESS logins, LoadUserProfileInfo then builds the SessionDTO kept in the
 * session. GenerateToken runs after a successful login and turns the submitted credentials and the
 * session id into an API token.
 */
namespace HrmsApi.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web;
    using Focus.Web.Mvc.Focus8.Areas.Common.Controllers;
    using Focus.HRMS.Service;
    using Focus.Security.DataStructs;
    using Newtonsoft.Json;
    using System.Net.Http;

    using System.Web.Http;
    using Focus.Web.Mvc.Session;
    using WebSessionProvider = Focus.Web.Mvc.Session.WebSessionProvider;
    using Infrastructure = Focus.HRMS.Infrastructure;
    using Focus.Web.Mvc;
    using System.Web.Security;
    using System.Security.Principal;
    using Focus.Security.Web;
    using Focus.Common.DataStructs;
    using Focus.HRMS.DS;
    using Focus.HRMS.Infrastructure;
    using Focus.Web.Focus8.Areas.ESS.Controllers;
    using Focus.Web.Focus8.Areas.ESS.Models;

    public class Authenticate
    {
        #region Variables
        public static SessionProvider sessionProvider;
        
        #endregion Variables
        
        public Authenticate()
        {
           
        }

        /// <summary>
        /// GetAuthenticate
        /// </summary>
        /// <returns></returns>
        public int GetAuthenticate(string UserName, string sPassword, string sCompCode, string sSessionId, bool IsEssLogin, ref LoginStruct loginStruct, int iLanguageId = 0)
        {
            // Returns 1 only when loginStruct ends with SuccessfulLogin; every other path leaves
            // 0. loginStruct is passed by ref because the non-ESS branch replaces it wholesale.
            int Auth = 0;
            //Login
            LoginViewModel objLoginViewModel = new LoginViewModel();
            objLoginViewModel.IsEssLogin = Helper.GetBoolToInt(IsEssLogin);
            objLoginViewModel.CompanyCode = sCompCode;
            objLoginViewModel.LoginName = UserName;
            objLoginViewModel.Password = sPassword;
            objLoginViewModel.sSessionId = sSessionId;
            // Prefers the X-Forwarded-For header as the client address and falls back to
            // REMOTE_ADDR when that header is absent or empty; a proxied request can carry a
            // comma-separated chain, which is stored as is.
            objLoginViewModel.ClientIP = string.IsNullOrEmpty(HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"]) ?
            HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"] : HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            objLoginViewModel.Language = iLanguageId;
            HttpCookie cookie = new HttpCookie("language");
            cookie.HttpOnly = true;
            // Language id 1 selects "ar", 2 selects "fa", and any other value, including the
            // default 0, selects "en-US".
            if (objLoginViewModel.Language == 1)
            {
                cookie.Value = "ar";
            }
            else if (objLoginViewModel.Language == 2)
            {
                cookie.Value = "fa";
            }
            else
            {
                cookie.Value = "en-US";
            }
            HttpContext.Current.Response.Cookies.Add(cookie);
            // A null password becomes empty so the credential checks below always receive a
            // string.
            if (objLoginViewModel.Password == null)
            {
                objLoginViewModel.Password = string.Empty;
            }
            if (objLoginViewModel.IsEssLogin == 1)
            {
                // The ESS branch ignores the session id passed in and uses the current ASP.NET
                // session id, so everything stored below is keyed to this request's session.
                FAppContext.sessionProvider = new WebSessionProvider();
                sSessionId = HttpContext.Current.Session.SessionID;
                objLoginViewModel.sSessionId = sSessionId;

                HttpContext.Current.Session["EmpName"] = objLoginViewModel.LoginName;
                HttpContext.Current.Session["EmpPassword"] = objLoginViewModel.Password;
                HttpContext.Current.Session["EmpCompCode"] = objLoginViewModel.CompanyCode;

                //Verify Login in Employee Master
                Focus.Web.Focus8.Areas.ESS.Models.EssMenus objEssMenus = new EssMenus();
                List<int> lstLogin = new List<int>();
                string sUserNameError = "";
                string sPasswordError = "";
                int iLoginId = 0;

                //Required Session for login command 
                SessionDTO sessiondto = new SessionDTO();
                sessiondto.globalPref = new Focus.Web.Mvc.Session.GlobalPref();
                // The company id comes from Helper.GetCompanyId on the company code; user name and
                // company name stay empty at this point.
                sessiondto.globalPref.CompId = Convert.ToInt32(Helper.GetCompanyId(objLoginViewModel.CompanyCode));
                sessiondto.globalPref.UserName = "";
                sessiondto.globalPref.CompName = "";
                sessiondto.globalPref.LanguageId = objLoginViewModel.Language;
                sessiondto.sSessionId = objLoginViewModel.sSessionId;
                System.Web.HttpContext.Current.Session[sSessionId] = sessiondto;

                objEssMenus.CompanyCode = objLoginViewModel.CompanyCode;
                sUserNameError = objEssMenus.IsUserNameExists(objLoginViewModel.LoginName, true);
                sPasswordError = objEssMenus.IsPasswordCorrect(objLoginViewModel.LoginName, objLoginViewModel.Password, true);
                
                // Both checks return an empty string when they pass and error text otherwise, so
                // the user goes on to authorization only when both are empty.
                if (sUserNameError.Length == 0 && sPasswordError.Length == 0)
                {
                    // IsAuthorized returns ints read by position below: element 1 is stored as the
                    // employee id and element 2 as the role id. An empty list leaves
                    // loginStruct.Status as the caller passed it, so the method then returns 0
                    // unless that status was already SuccessfulLogin.
                    lstLogin = objEssMenus.IsAuthorized(objLoginViewModel.LoginName, objLoginViewModel.Password, false, objLoginViewModel.CompanyCode, true);
                    // The first-login and lock calls run only when this setting returns 1, and
                    // only after authorization has already been decided.
                    if (Helper.UseESSCredentialsfromEmployeeMaster() == 1)
                    {
                        objEssMenus.EssUserFirstLogin(objLoginViewModel.LoginName, objLoginViewModel.Password); //UpdateESSLogInfo
                        objEssMenus.IsLockUserCredencial(objLoginViewModel.LoginName, objLoginViewModel.Password); // Incorrect Logins
                    }
                    if (lstLogin.Count > 0)
                    {
                        // IsFocusUser maps the employee id to a login id, which becomes UserId and
                        // Session["LoginID"], while Session["Empid"] keeps the employee id itself.
                        iLoginId = objEssMenus.IsFocusUser(lstLogin[1]);
                        sessiondto.globalPref.UserId = iLoginId;
                        FAppContext.sessionDTO.LoginID = lstLogin[1];
                        FAppContext.sessionDTO.User = objLoginViewModel.LoginName;
                        FAppContext.sessionDTO.CompanyCode = objLoginViewModel.CompanyCode;

                        HttpContext.Current.Session["Empid"] = lstLogin[1];
                        HttpContext.Current.Session["LoginID"] = iLoginId;
                        HttpContext.Current.Session["CompanyCode"] = objLoginViewModel.CompanyCode;
                        HttpContext.Current.Session["CompanyId"] = Convert.ToInt32(Helper.GetCompanyId(objLoginViewModel.CompanyCode));

                        sessiondto.globalPref.EmpId = lstLogin[1];
                        sessiondto.globalPref.IsLoginFromFocus = false;
                        sessiondto.globalPref.iRoleId = lstLogin[2];

                        // IsLoginFrom is 1 on this ESS path; LoadUserProfileInfo sets it to 0 on
                        // the other path.
                        sessiondto.globalPref.IsLoginFrom = 1;
                        loginStruct.Status = LoginStatus.SuccessfulLogin;

                        new Focus8W.Models.Global().Init();

                        // Global().Init() runs before LoadPayPref, which takes the session DTO by
                        // ref.
                        Focus.HRMS.Infrastructure.Factory.GetObject<IGeneralService>("GeneralService").LoadPayPref(ref sessiondto);
                    }
                }
                else
                {
                    // When both checks fail, UserNotFound wins because it is assigned last.
                    if (sPasswordError.Length > 0)
                    {
                        loginStruct.Status = LoginStatus.WrongPassword;
                    }
                    if (sUserNameError.Length > 0)
                    {
                        loginStruct.Status = LoginStatus.UserNotFound;
                    }
                    Auth = 0;
                    return Auth;
                }

            }
            else
            {
                // Non-ESS logins replace loginStruct with the result of CheckCredentials; its
                // iLoginId and strLoginAbbr go into the session as Empid and Empcode.
                loginStruct = objLoginViewModel.CheckCredentials();
                HttpContext.Current.Session["Empid"] = loginStruct.iLoginId;
                HttpContext.Current.Session["Empcode"] = loginStruct.strLoginAbbr;
            }
            HttpContext.Current.Session["EmpLanguageid"] = objLoginViewModel.Language;
            // The session id is written into loginStruct so that GenerateToken can later carry it
            // in the token.
            loginStruct.SessionId = objLoginViewModel.sSessionId;

            if (loginStruct != null)
            {
                if (loginStruct.Status == LoginStatus.SuccessfulLogin)
                {
                    // The ESS path needs only the forms ticket here, because its session state was
                    // built above; the other path also builds its profile through
                    // LoadUserProfileInfo.
                    CreateTicket(objLoginViewModel);
                    if (objLoginViewModel.IsEssLogin != 1)
                    {

                        LoadUserProfileInfo(objLoginViewModel, loginStruct);
                    }
                    Auth = 1;
                }
            }
            else
            {
                CreateTicket(objLoginViewModel);
                if (objLoginViewModel.IsEssLogin != 1)
                {

                    LoadUserProfileInfo(objLoginViewModel, loginStruct);
                }
                Auth = 1;
            }
            return Auth;
        }

        /// <summary>
        /// Builds the GlobalPref and SessionDTO for a non-ESS login, stores them in the session
        /// under the caller's session id, and updates FAppContext's session id and user fields.
        /// </summary>
        private void LoadUserProfileInfo(LoginViewModel model,LoginStruct loginStruct)
        {
            // Load the required user information from the Database.
            GlobalPref globalPref = new GlobalPref();
            SessionDTO sessionDto = null;
            if (loginStruct != null)
            {
                globalPref.SessionId = loginStruct.SessionId;
                // The company id here comes from the local base-36 GetCompanyId, while the ESS
                // path and the FAppContext update below use Helper.GetCompanyId.
                globalPref.CompId = GetCompanyId(model.CompanyCode);
                globalPref.UserId = loginStruct.iLoginId;
                globalPref.LogId = loginStruct.iLogId;              
                globalPref.LanguageId = model.Language;
                globalPref.UserName = model.LoginName;
                // LoadUser needs the UserId and CompId set above; the loaded user's ERP role
                // supplies the role id.
                Focus.Security.DataStructs.UserData ud = new Focus.Security.BL.Users().LoadUser(globalPref.UserId, false, globalPref.CompId);
                globalPref.iRoleId = ud.ERPRole.ID;
                globalPref.IsLoginFromFocus = true;
                globalPref.IsLoginFrom = 0;

                sessionDto = new SessionDTO();
                sessionDto.globalPref = globalPref;
                sessionDto.User = model.LoginName;
                sessionDto.CompanyCode = model.CompanyCode;
                
                sessionDto.LoginID = loginStruct.iLoginId;
                // The DTO is stored in the session first. The calls below then set FAppContext's
                // session id and overwrite three of its globalPref fields.
                FAppContext.sessionProvider = new WebSessionProvider();                
                if (!String.IsNullOrEmpty(model.sSessionId))
                {
                    System.Web.HttpContext.Current.Session[model.sSessionId] = sessionDto;
                }
                FAppContext.sessionProvider.GetSessionID(model.sSessionId);
                FAppContext.sSessionId = model.sSessionId;
                FAppContext.sessionDTO.globalPref.UserId = loginStruct.iLoginId;
                FAppContext.sessionDTO.globalPref.UserName = model.LoginName;
                FAppContext.sessionDTO.globalPref.CompId = Convert.ToInt32(Helper.GetCompanyId(model.CompanyCode));
            }
            else
            {

                // With no loginStruct, fixed values are used. Company code "010" decodes through
                // GetCompanyId to 36 (0·1 + 1·36 + 0·1296), which matches CompId.
                globalPref.CompId = 36;
                globalPref.UserId = 0;
                globalPref.UserName = "su";
                globalPref.CompName = "[Test Company]";

                sessionDto = new SessionDTO();
                sessionDto.globalPref = globalPref;
                sessionDto.User = "su";
                sessionDto.CompanyCode = "010";


                FAppContext.sessionDTO.globalPref.UserId = 0;
                FAppContext.sessionDTO.globalPref.UserName = "su";
                
            }

            string prod = string.Empty;
            FocusReg.FocusReg.GetProdId(0, ref prod);
            prod = string.Empty;

            // These are set after either branch, so this path always ends with IsLoginFrom 0 and
            // theme "Green".
            sessionDto.globalPref.IsLoginFrom = 0;
            sessionDto.globalPref.ThemeName = "Green";
            // When the model has no session id, the DTO is keyed by the current ASP.NET session id
            // instead.
            if (!String.IsNullOrEmpty(model.sSessionId))
            {
                System.Web.HttpContext.Current.Session[model.sSessionId] = sessionDto;
            }
            else
            {
                System.Web.HttpContext.Current.Session[System.Web.HttpContext.Current.Session.SessionID] = sessionDto;
            }

            // LoadPayPref takes the DTO by ref and may hand back a different instance, so the
            // result is stored in the session again under the same key.
            Focus.HRMS.Infrastructure.Factory.GetObject<IGeneralService>("GeneralService").LoadPayPref(ref sessionDto);
            if (!String.IsNullOrEmpty(model.sSessionId))
            {
                System.Web.HttpContext.Current.Session[model.sSessionId] = sessionDto;
            }
            else
            {
                System.Web.HttpContext.Current.Session[System.Web.HttpContext.Current.Session.SessionID] = sessionDto;
            }
        }

        /// <summary>
        /// Reads the company code as a base-36 number using digits 0-9 then A-Z, with the last
        /// character least significant. Example: "1A" reversed is "A1", giving 10·1 + 1·36 = 46. A
        /// character outside that set, such as a lowercase letter, has IndexOf -1 and subtracts its
        /// place value. An empty code gives 0.
        /// </summary>
        private int GetCompanyId(string sCompCode)
        {
            
            string sAlphaRef = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            char[] charCompCode = sCompCode.ToCharArray();
            Array.Reverse(charCompCode);

            int iVal = 0;
            for (int i = 0; i < charCompCode.Length; i++)
            {
                int iIndex = sAlphaRef.IndexOf(charCompCode[i]);
                iVal += Convert.ToInt32(iIndex * Math.Pow(36, i));
            }
            return iVal;
        }

        /// <summary>
        /// Create HttpOnly Ticket
        /// </summary>
        /// <param name="model"></param>
        private void CreateTicket(LoginViewModel model)
        {
            // The ticket's user data is the login name, company code and RememberMe joined by '|',
            // in that order.
            string data = model.LoginName + "|" + model.CompanyCode + "|" + model.RememberMe.ToString();
            HttpCookie authCookie = FormsAuthentication.GetAuthCookie(model.LoginName, model.RememberMe);
            // GetAuthCookie issues a ticket with no user data. It is therefore decrypted and
            // rebuilt with the same version, name, dates and persistence plus the data string,
            // then encrypted back into the same cookie.
            FormsAuthenticationTicket ticket1 = FormsAuthentication.Decrypt(authCookie.Value);
            FormsAuthenticationTicket ticket2 = new FormsAuthenticationTicket(ticket1.Version, ticket1.Name, ticket1.IssueDate, ticket1.Expiration, ticket1.IsPersistent, data);
            authCookie.Value = FormsAuthentication.Encrypt(ticket2);
            authCookie.HttpOnly = true;
            HttpContext.Current.Response.Cookies.Add(authCookie);
        }

        /// <summary>
        /// GenerateToken
        /// </summary>
        /// <param name="tokenDS"></param>
        /// <returns></returns>
        public string GenerateToken(TokenDS tokenDS)
        {
            Focus.HRMS.DS.TokenHelper tokenHelper = new Focus.HRMS.DS.TokenHelper();

            // Combines the credentials from the request with the session id that GetAuthenticate
            // stored in loginStruct; ExpiresIn is getExpiresIn's value as a string.
            Focus.HRMS.DS.ApiTokenDS objApiTokenDS = new ApiTokenDS()
            {
                companycode = tokenDS._authorizeDS.companycode,
                ExpiresIn = this.getExpiresIn().ToString(),
                password = tokenDS._authorizeDS.password,
                sSessionId = tokenDS._loginStruct.SessionId,
                username = tokenDS._authorizeDS.username,
            };
            return tokenHelper.Api_GenerateToken(objApiTokenDS);
        }

        /// <summary>
        /// Expriy time to login on server
        /// </summary>
        /// <returns></returns>
        private int getExpiresIn()
        {
            return 60;
        }

    }
    #region "Login"
    /// <summary>
    /// Ticket
    /// </summary>
    public class AuthorizationStructures
    {
        public AuthorizationStructures()
        {

        }
    }
    #endregion "Login"
   
  
}
