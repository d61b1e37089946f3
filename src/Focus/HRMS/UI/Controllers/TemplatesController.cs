using Focus.Common.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus8W;
using System;
using System.Linq;

namespace Focus.HRMS.UI.Controllers
{
    /// <summary>
    /// The lists the print-template screens pick from.
    /// </summary>
    public class TemplatesController
    {
        /// <summary>
        /// The choices of the feature's combo list whose names hold the search key: for FeatureIDs.ModuleNames the
        /// modules (ID the module id, Name its name).
        /// </summary>
        public object GetComboList(ComboData data, short iFeatureId)
        {
            if (iFeatureId != (short)Utilities.FeatureIDs.ModuleNames)
                throw new ArgumentException("No combo list for feature " + iFeatureId);
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    "select iModuleId, sModuleName from cPay_Modules where isnull(sModuleName, '') like @p0 order by sModuleName",
                    "%" + (data.searchkey ?? string.Empty) + "%")
                .Select(p => new IdNamePair { ID = Helper.GetIntValue(p["iModuleId"]), Name = Helper.GetStringValue(p["sModuleName"]) }).ToList();
        }
    }
}
