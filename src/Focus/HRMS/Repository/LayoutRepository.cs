using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    /// <summary>
    /// The modules of the session's company and what their layouts show.
    /// </summary>
    public class LayoutRepository
    {
        /// <summary>
        /// The modules: id to name.
        /// </summary>
        public Dictionary<int, string> getModuleTypes()
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iModuleId, sModuleName from cPay_Modules order by iModuleId")
                .ToDictionary(p => Helper.GetIntValue(p["iModuleId"]), p => Helper.GetStringValue(p["sModuleName"]));
        }

        /// <summary>
        /// The captions the company gave the fields of each module, by module and field.
        /// </summary>
        public List<RenameLabelsDS> geteachModuleFieldData()
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    @"select r.iModuleId, m.sModuleName, r.iFieldId, r.sFieldName, r.sCaption from cPay_RenameLabels r
                    left join cPay_Modules m on m.iModuleId = r.iModuleId order by r.iModuleId, r.iFieldId")
                .Select(p => new RenameLabelsDS
                {
                    iModuleId = Helper.GetIntValue(p["iModuleId"]),
                    sModuleName = Helper.GetStringValue(p["sModuleName"]),
                    iFieldId = Helper.GetIntValue(p["iFieldId"]),
                    sFieldName = Helper.GetStringValue(p["sFieldName"]),
                    sCaption = Helper.GetStringValue(p["sCaption"]),
                }).ToList();
        }

        /// <summary>
        /// The assessment years of Form 16: id to name.
        /// </summary>
        public Dictionary<int, string> GetAssessMaster_Form16()
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iMasterId, sName from mPay_AssessmentMaster order by iMasterId")
                .ToDictionary(p => Helper.GetIntValue(p["iMasterId"]), p => Helper.GetStringValue(p["sName"]));
        }
    }
}
