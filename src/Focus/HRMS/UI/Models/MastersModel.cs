using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The masters of the session's company.
    /// </summary>
    public class MastersModel
    {
        /// <summary>
        /// The master types of the list screens (of the module iModuleId, or all for 0), in order of application.
        /// </summary>
        public List<ModuleTypesDS> GetMasterTypes(int iModuleId)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    @"select t.iMasterTypeId, t.sName, a.iModuleId, a.iAppId, a.sAppName, a.bERPModule
                    from cCore_MasterTypes t inner join cPay_MasterTypeApps a on a.iMasterTypeId = t.iMasterTypeId
                    where @p0 = 0 or a.iModuleId = @p0 order by a.iAppId, t.iMasterTypeId", iModuleId)
                .Select(p => new ModuleTypesDS
                {
                    iTypeId = Helper.GetIntValue(p["iMasterTypeId"]),
                    sModuleName = Helper.GetStringValue(p["sName"]),
                    iModuleId = Helper.GetIntValue(p["iModuleId"]),
                    iAppid = Helper.GetIntValue(p["iAppId"]),
                    sAppName = Helper.GetStringValue(p["sAppName"]),
                    bERPModule = Helper.GetBoolValue(p["bERPModule"]),
                }).ToList();
        }
    }
}
