using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.Common.DataStructs;
using Focus.Security.DataStructs;
using System;
using System.Collections.Generic;

namespace Focus.Security.BL
{
    /// <summary>
    /// The ERP users of a company (mSec_Users).
    /// </summary>
    public class Users
    {
        /// <summary>
        /// Checks the login name and password against the company's users and, when they match, records the
        /// login in the login log (tPay_LoginUserDetails, status 1).
        /// </summary>
        public LoginStruct Login(string sLoginName, string sPassword, string sDomain, string sMachine, DateTime dLoginTime,
            object oSession, string sOutletCode, int iCompanyId, int iOutletId, int iCounterId, LoginFrom loginFrom)
        {
            string sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
            LoginStruct result = new LoginStruct();
            List<RowValue> users = CommonMethodsRepository.Query(sCompanyCode,
                "select iUserId, sLoginName, sPassword from mSec_Users where sLoginName = @p0", sLoginName);
            if (users.Count == 0)
                result.Status = LoginStatus.UserNotFound;
            else if (Helper.GetStringValue(users[0]["sPassword"]) != (sPassword ?? string.Empty))
                result.Status = LoginStatus.WrongPassword;
            else
            {
                result.Status = LoginStatus.SuccessfulLogin;
                result.iLoginId = Helper.GetIntValue(users[0]["iUserId"]);
                result.strLoginAbbr = Helper.GetStringValue(users[0]["sLoginName"]);
                result.iLogId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                    "insert into tPay_LoginUserDetails (iLoginId, iStatus, iLoginFrom, dDate) values (@p0, 1, @p1, @p2); select scope_identity() as iLogId",
                    result.iLoginId, (int)loginFrom, dLoginTime)[0]["iLogId"]);
            }
            return result;
        }

        /// <summary>
        /// The user with the given id, with the role assigned to it.
        /// </summary>
        public UserData LoadUser(int iUserId, bool bWithPhoto, int iCompanyId)
        {
            List<RowValue> users = CommonMethodsRepository.Query(Helper.GetCompanyCodeById(iCompanyId),
                "select iRoleId from mSec_Users where iUserId = @p0", iUserId);
            return new UserData { ERPRole = new IdNamePair { ID = Helper.GetIntValue(users[0]["iRoleId"]) } };
        }
    }
}
