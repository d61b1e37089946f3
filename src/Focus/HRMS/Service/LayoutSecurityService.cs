using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// Saves the list layouts that roles may see.
    /// </summary>
    public class LayoutSecurityService
    {
        /// <summary>
        /// Replaces the list layouts of each role named in the list (as "name|id") with those given for it.
        /// </summary>
        public void SaveSecurityLayout(LayoutSecurityDS layoutSecurity)
        {
            foreach (IGrouping<int, SecurityList> role in layoutSecurity.securityList.GroupBy(p => Helper.GetIntValue(p.iRoleId.Substring(p.iRoleId.LastIndexOf('|') + 1))))
            {
                CommonMethodsRepository.Query(Helper.GetCompanyCode, "delete from cPay_LayoutSecurity where iRoleId = @p0", role.Key);
                foreach (SecurityList layout in role)
                    CommonMethodsRepository.Query(Helper.GetCompanyCode, "insert into cPay_LayoutSecurity (iRoleId, iScreenId, iViewType) values (@p0, @p1, @p2)",
                        role.Key, layout.iScreenId, layout.iViewType);
            }
        }
    }
}
