using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using System;
using System.Linq;

namespace Focus.HRMS.Repository
{
    /// <summary>
    /// The list layouts of the screens that the roles of the session's company may see (cPay_LayoutSecurity).
    /// </summary>
    public class LayoutSecurityRepository
    {
        /// <summary>
        /// The role's list layouts, each with the role as "name|id"; on failure none, and sMessage holds the message.
        /// </summary>
        public LayoutSecurityDS FindBy(int iRoleId, out string sMessage)
        {
            sMessage = string.Empty;
            LayoutSecurityDS layoutSecurity = new LayoutSecurityDS();
            try
            {
                layoutSecurity.securityList = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                        @"select r.sRoleName, l.iRoleId, l.iScreenId, l.iViewType from cPay_LayoutSecurity l
                        inner join mSec_Roles r on r.iRoleId = l.iRoleId where l.iRoleId = @p0 order by l.iScreenId, l.iViewType", iRoleId)
                    .Select(p => new SecurityList
                    {
                        iRoleId = Helper.GetStringValue(p["sRoleName"]) + "|" + Helper.GetIntValue(p["iRoleId"]),
                        iScreenId = Helper.GetIntValue(p["iScreenId"]),
                        iViewType = Helper.GetIntValue(p["iViewType"]),
                    }).ToList();
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
                Logger.Error(ex);
            }
            return layoutSecurity;
        }
    }
}
