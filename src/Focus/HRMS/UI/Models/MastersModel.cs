using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.UI.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The masters, fields and field groups of the session's company.
    /// </summary>
    public class MastersModel
    {
        private readonly int iMasterTypeId;

        public MastersModel()
        {
        }

        /// <summary>
        /// A model of the masters of the given type.
        /// </summary>
        public MastersModel(int iMasterTypeId)
        {
            this.iMasterTypeId = iMasterTypeId;
        }

        /// <summary>
        /// The name of the field; empty when there is no such field.
        /// </summary>
        public string GetFieldNameById(int iFieldId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode, "select sFieldName from cCore_Fields where iFieldId = @p0", iFieldId);
            return rows.Count > 0 ? Helper.GetStringValue(rows[0]["sFieldName"]) : string.Empty;
        }

        /// <summary>
        /// The name of the master of this model's type, in the type's table (cCore_MasterTypes); empty when
        /// there is no such master.
        /// </summary>
        public string GetMasterValue(int iMasterId)
        {
            string code = Helper.GetCompanyCode;
            List<RowValue> types = CommonMethodsRepository.Query(code, "select sTableName from cCore_MasterTypes where iMasterTypeId = @p0", iMasterTypeId);
            if (types.Count == 0)
                return string.Empty;
            List<RowValue> rows = CommonMethodsRepository.Query(code, "select sName from " + types[0]["sTableName"] + " where iMasterId = @p0", iMasterId);
            return rows.Count > 0 ? Helper.GetStringValue(rows[0]["sName"]) : string.Empty;
        }

        /// <summary>
        /// The module's field groups of the kind (FieldsGroupType) in the language, as name → group id.
        /// </summary>
        public List<KeyValuePair<string, int>> GetGroupValueNamePair(int bGroupType, int iLanguageId, int iModuleId)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select iGroupId, sGroupName from cPay_FieldGroups where bGroupType = @p0 and iLanguageId = @p1 and iModuleId = @p2 order by iGroupId",
                bGroupType, iLanguageId, iModuleId)
                .Select(r => new KeyValuePair<string, int>(Helper.GetStringValue(r["sGroupName"]), Helper.GetIntValue(r["iGroupId"]))).ToList();
        }

        private readonly ComboData comboData;

        public MastersModel(ComboData data)
        {
            comboData = data;
        }

        /// <summary>
        /// The parent record the choices must belong to; 0 for any.
        /// </summary>
        public int iParentId { get; set; }

        /// <summary>
        /// The choices of the master linked under comboData.moduleid whose display text contains the search key,
        /// within the parent and the condition (cond), by display text.
        /// </summary>
        public List<IdValuePair<string>> RenderMasters1()
        {
            string sCompanyCode = Helper.GetCompanyCode;
            RowValue master = CommonMethodsRepository.Query(sCompanyCode,
                "select sTableName, sValueMember, sDisplayMember, sParentMember from cPay_LinkMasters where iLinkId = @p0", comboData.moduleid).FirstOrDefault();
            if (master == null)
                throw new ArgumentException("No master is linked under " + comboData.moduleid);
            string sDisplay = Helper.GetStringValue(master["sDisplayMember"]);
            string sParent = Helper.GetStringValue(master["sParentMember"]);
            string sQuery = "select " + Helper.GetStringValue(master["sValueMember"]) + " as iId, " + sDisplay + " as sName from "
                + Helper.GetStringValue(master["sTableName"]) + " where " + sDisplay + " like @p0";
            if (iParentId > 0 && sParent.Length > 0)
                sQuery += " and " + sParent + " = @p1";
            if (!string.IsNullOrEmpty(comboData.cond))
                sQuery += " and (" + comboData.cond + ")";
            return CommonMethodsRepository.Query(sCompanyCode, sQuery + " order by " + sDisplay, "%" + comboData.searchkey + "%", iParentId)
                .Select(r => new IdValuePair<string> { ID = Helper.GetIntValue(r["iId"]), sID = Helper.GetStringValue(r["iId"]), Value = Helper.GetStringValue(r["sName"]) })
                .ToList();
        }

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
