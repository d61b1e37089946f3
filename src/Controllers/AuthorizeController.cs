using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.Security.DataStructs;
using HrmsApi.Models;
using System;
using System.Web;

namespace HrmsApi.Controllers
{
    public class AuthorizeController : BaseController
    {
        /// <summary>
        /// Logs a user in: an ERP user, or with IsEssLogin an employee of self-service. Answers the token in records,
        /// or status 401 with the login status as the error.
        /// </summary>
        /// <param name="authorizeDS">The login name, password and company code, and whether it is a self-service login.</param>
        public ResponseDS Post(AuthorizeDS authorizeDS)
        {
            ResponseDS response = new ResponseDS();
            try
            {
                Authenticate authenticate = new Authenticate();
                LoginStruct loginStruct = new LoginStruct();
                if (authenticate.GetAuthenticate(authorizeDS.username, authorizeDS.password, authorizeDS.companycode, HttpContext.Current.Session.SessionID,
                    authorizeDS.IsEssLogin, ref loginStruct, Helper.GetIntValue(authorizeDS.iLanguageId)) == 1)
                {
                    response.count = 1;
                    response.records = authenticate.GenerateToken(new TokenDS { _loginStruct = loginStruct, _authorizeDS = authorizeDS });
                    response.status = (int)HelperMethods.StatusCodes.SUCCESS;
                }
                else
                {
                    response.status = (int)HelperMethods.StatusCodes.UNAUTHORIZED;
                    response.errors.Add(new ErrorDS { message = loginStruct.Status.ToString(), errorCode = (int)loginStruct.Status });
                }
            }
            catch (Exception ex)
            {
                response.errors.Add(new ErrorDS { message = ex.Message });
                Logger.Error(ex);
            }
            return response;
        }
    }
}
