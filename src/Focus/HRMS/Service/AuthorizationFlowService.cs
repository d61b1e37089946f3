/*
 * Reads and replaces the approval flows of modules for the session's company. GetUserNames lists
 * the users or roles that can be chosen as approvers, SaveAuthorizationFlowAPI deletes a module's
 * levels and inserts the given ones numbered from 1, and GetAuthorizationFlow reads the levels
 * back with each approver's name joined from mSec_Users or mSec_Roles. The save and read methods
 * catch failures and put the message in the response's Message.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The approval flows of the session's company's modules (cPay_AuthorizationFlow).
    /// </summary>
    public class AuthorizationFlowService
    {
        /// <summary>
        /// Who can authorise: the users (iUserTypeId 1) of the group iAuthUserType, or the roles (2) of the role group
        /// iAuthUserType (0 for all), each as a one-entry dictionary of id to name.
        /// </summary>
        public object GetUserNames(int iUserTypeId, int iAuthUserType)
        {
            // Any iUserTypeId other than 1 lists roles; iAuthUserType 0 drops the group filter.
            string sQuery = iUserTypeId == 1
                ? "select iUserId iId, sLoginName sName from mSec_Users where @p0 = 0 or iGroupId = @p0 order by iUserId"
                : "select iRoleId iId, sRoleName sName from mSec_Roles where @p0 = 0 or iRoleGroup = @p0 order by iRoleId";
            // A failing query is not caught here, so the exception reaches the caller.
            return new AuthorizationFlowResponseMessage
            {
                UserType = CommonMethodsRepository.Query(Helper.GetCompanyCode, sQuery, iAuthUserType)
                    .Select(p => new Dictionary<string, string> { { Helper.GetStringValue(p["iId"]), Helper.GetStringValue(p["sName"]) } }).ToList(),
            };
        }

        /// <summary>
        /// Replaces the module's approval flow with the levels given, numbered in their order.
        /// </summary>
        public object SaveAuthorizationFlowAPI(AuthorizationAPIDS flow)
        {
            // An empty Message in the returned response means every level was saved.
            AuthorizationFlowResponseMessage response = new AuthorizationFlowResponseMessage { Message = string.Empty, AuthorizationDSList = new List<AuthorizationDS>() };
            try
            {
                // The delete comes first, so the module ends up with just the levels given; a null
                // or empty list leaves it with none.
                CommonMethodsRepository.Query(Helper.GetCompanyCode, "delete from cPay_AuthorizationFlow where iModuleId = @p0", flow.iModuleId);
                foreach (AuthorizationDS level in flow.lstAuthorizationDS ?? new List<AuthorizationDS>())
                {
                    // iLevel is the list count plus one before the add, and the insert uses the
                    // count after it, so both give the same number. Example: three levels are
                    // stored as 1, 2 and 3.
                    response.AuthorizationDSList.Add(new AuthorizationDS
                    {
                        iModuleId = flow.iModuleId,
                        iLevel = response.AuthorizationDSList.Count + 1,
                        iUserTypeId = level.iUserTypeId,
                        iUserId = level.iUserId,
                    });
                    CommonMethodsRepository.Query(Helper.GetCompanyCode,
                        "insert into cPay_AuthorizationFlow (iModuleId, iLevel, iUserTypeId, iUserId) values (@p0, @p1, @p2, @p3)",
                        flow.iModuleId, response.AuthorizationDSList.Count, level.iUserTypeId, level.iUserId);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the loop; levels inserted before it stay saved, and the
                // response keeps the levels added to its list so far.
                Logger.Error(ex);
                response.Message = ex.Message;
            }
            return response;
        }

        /// <summary>
        /// The levels of the module's flow (of all modules for 0) with the authorisers' names; on failure none, and
        /// sError holds the message.
        /// </summary>
        public object GetAuthorizationFlow(int iModuleId, out string sError)
        {
            // sError stays empty on success.
            sError = string.Empty;
            AuthorizationFlowResponseMessage response = new AuthorizationFlowResponseMessage { AuthorizationDSList = new List<AuthorizationDS>() };
            try
            {
                // The left joins keep a level whose user or role is not found, with no joined
                // name; a user type other than 1 or 2 matches neither join.
                response.AuthorizationDSList = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                        @"select f.iModuleId, f.iLevel, f.iUserTypeId, f.iUserId, case f.iUserTypeId when 1 then u.sLoginName else r.sRoleName end sUserName
                        from cPay_AuthorizationFlow f
                        left join mSec_Users u on f.iUserTypeId = 1 and u.iUserId = f.iUserId
                        left join mSec_Roles r on f.iUserTypeId = 2 and r.iRoleId = f.iUserId
                        where @p0 = 0 or f.iModuleId = @p0 order by f.iModuleId, f.iLevel", iModuleId)
                    .Select(p => new AuthorizationDS
                    {
                        iModuleId = Helper.GetIntValue(p["iModuleId"]),
                        iLevel = Helper.GetIntValue(p["iLevel"]),
                        iUserTypeId = Helper.GetIntValue(p["iUserTypeId"]),
                        iUserId = Helper.GetIntValue(p["iUserId"]),
                        sUserName = Helper.GetStringValue(p["sUserName"]),
                    }).ToList();
            }
            catch (Exception ex)
            {
                // On failure the list stays the empty one set above.
                sError = response.Message = ex.Message;
                Logger.Error(ex);
            }
            return response;
        }
    }
}
