/*
 * Logs the current user out on a GET request and clears their session. Any failure in the sign-out
 * steps is swallowed, so the response always reports status 1.
 */
using Focus.HRMS.DS;
using HrmsApi.Models;
using System;
using System.Web;
using System.Web.Http;
using System.Web.Security;


namespace HrmsApi.Controllers
{
    public class LoginController : BaseController
    {
        public ResponseDS Get()
        {
            string errors = string.Empty;
            ResponseDS objResponses = new ResponseDS();
            try
            {
                // Login details are saved only when a positive employee id is known.
                if (Helper.LoginEmpId>0)
                    Helper.SaveLoginUserDetails(Helper.LoginEmpId, 2, 2);
                FormsAuthentication.SetAuthCookie(Helper.LoginUserName, false);
                FormsAuthentication.SignOut();
                Focus.Web.Mvc.Session.FAppContext.sessionContext.RemoveSession(HttpContext.Current.Session.SessionID);
            }
            catch (Exception)
            {
            }
            // This runs outside the try, so the session is cleared even if an earlier step threw.
            HttpContext.Current.Session.Clear();
            objResponses.count = 1;
            objResponses.status = 1;
            return objResponses;
        }
    }
}
