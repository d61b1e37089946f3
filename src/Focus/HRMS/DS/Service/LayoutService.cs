using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// Layouts read from cPay_Layout, cPay_PageViewGroups and cPay_PageViewField, with the fields' definitions
    /// from vPay_Fields; a record's values from the tables the fields name (keyed by iTransId).
    /// </summary>
    public class LayoutService : ILayoutService
    {
        public AppPageRender Api_TransactionPageRender(int iModuleId, int iRecordId, Dictionary<string, object> parameters = null)
        {
            LayoutDS layout = GetDefaultLayout(iModuleId);
            if (layout == null)
                throw new InvalidOperationException("Module " + iModuleId + " has no layout");
            string sCompanyCode = Helper.GetCompanyCode;
            AppPageRender render = new AppPageRender
            {
                iModuleId = iModuleId,
                iRecordId = iRecordId,
                iLayoutId = layout.iLayoutId,
                sLayoutName = layout.sLayoutName,
                lstApi_PageViewGroupsDS = new List<Api_PageViewGroupsDS>(),
                headerValues = new Dictionary<string, object>(),
            };
            if (iRecordId > 0 && layout.headerPageViewFieldDS.Count > 0)
            {
                RowValue row = CommonMethodsRepository.Query(sCompanyCode, "select * from " + layout.headerPageViewFieldDS[0].sTableName
                    + " where iTransId = @p0", iRecordId).FirstOrDefault();
                if (row != null)
                    render.headerValues = new Dictionary<string, object>(row);
            }
            if (parameters != null)
                foreach (KeyValuePair<string, object> parameter in parameters)
                    render.headerValues[parameter.Key] = parameter.Value;

            foreach (RowValue group in CommonMethodsRepository.Query(sCompanyCode,
                "select iGroupId, sGroupName, sCaption from cPay_PageViewGroups where iLayoutId = @p0 order by iGroupId", layout.iLayoutId))
            {
                int iGroupId = Helper.GetIntValue(group["iGroupId"]);
                Api_PageViewGroupsDS groupDS = new Api_PageViewGroupsDS
                {
                    iGroupId = iGroupId,
                    sGroupName = Helper.GetStringValue(group["sGroupName"]),
                    sCaption = Helper.GetStringValue(group["sCaption"]),
                    headerPageViewFieldDS = layout.headerPageViewFieldDS.Where(f => f.iGroupId == iGroupId).ToList(),
                    bodyPageViewFieldDS = layout.bodyPageViewFieldDS.Where(f => f.iGroupId == iGroupId).ToList(),
                    bodyRows = new List<Dictionary<string, object>>(),
                };
                if (iRecordId > 0 && groupDS.bodyPageViewFieldDS.Count > 0)
                    groupDS.bodyRows = CommonMethodsRepository.Query(sCompanyCode, "select * from " + groupDS.bodyPageViewFieldDS[0].sTableName
                        + " where iTransId = @p0", iRecordId).Select(r => new Dictionary<string, object>(r)).ToList();
                render.lstApi_PageViewGroupsDS.Add(groupDS);
            }
            return render;
        }

        public LayoutDS GetDefaultLayout(int iModuleId)
        {
            string sCompanyCode = Helper.GetCompanyCode;
            RowValue row = CommonMethodsRepository.Query(sCompanyCode,
                "select iLayoutId, iLayoutType, iModuleId, sLayoutName from cPay_Layout where iModuleId = @p0 and bIsDefault = 1", iModuleId).FirstOrDefault();
            if (row == null)
                return null;
            LayoutDS layout = new LayoutDS
            {
                iLayoutId = Helper.GetIntValue(row["iLayoutId"]),
                iLayoutType = Helper.GetIntValue(row["iLayoutType"]),
                iModuleId = iModuleId,
                sLayoutName = Helper.GetStringValue(row["sLayoutName"]),
                bIsDefault = true,
            };
            foreach (RowValue field in CommonMethodsRepository.Query(sCompanyCode,
                @"select PF.iGroupId, G.sGroupName, G.sCaption as sGroupCaption, PF.iFieldId, F.sFieldName, PF.sCaption, F.sTableName,
                    F.bTableType, F.iDataTypeId, F.iGroupId as iModuleGroupId, F.sDefaultValue, F.iDisplayControlType, F.iFieldOrder,
                    PF.iRowIndex, PF.iColIndex, PF.iRowSpan, PF.iColSpan
                  from cPay_PageViewField PF
                  inner join vPay_Fields F on F.iFieldId = PF.iFieldId
                  left join cPay_PageViewGroups G on G.iLayoutId = PF.iLayoutId and G.iGroupId = PF.iGroupId
                  where PF.iLayoutId = @p0
                  order by PF.iGroupId, PF.iRowIndex, PF.iColIndex", layout.iLayoutId))
            {
                PageViewFieldDS fieldDS = new PageViewFieldDS
                {
                    iLayoutId = layout.iLayoutId,
                    iModuleId = iModuleId,
                    iGroupId = Helper.GetIntValue(field["iGroupId"]),
                    sGroupName = Helper.GetStringValue(field["sGroupName"]),
                    sGroupCaption = Helper.GetStringValue(field["sGroupCaption"]),
                    iFieldId = Helper.GetIntValue(field["iFieldId"]),
                    sFieldName = Helper.GetStringValue(field["sFieldName"]),
                    sCaption = Helper.GetStringValue(field["sCaption"]),
                    sTableName = Helper.GetStringValue(field["sTableName"]),
                    iModuleGroupId = Helper.GetIntValue(field["iModuleGroupId"]),
                    iDataTypeId = Helper.GetIntValue(field["iDataTypeId"]),
                    sDefaultValue = Helper.GetStringValue(field["sDefaultValue"]),
                    iDisplayControlType = Helper.GetIntValue(field["iDisplayControlType"]),
                    iDisplayOrder = Helper.GetIntValue(field["iFieldOrder"]),
                    iRowIndex = Helper.GetIntValue(field["iRowIndex"]),
                    iColIndex = Helper.GetIntValue(field["iColIndex"]),
                    iRowSpan = Helper.GetIntValue(field["iRowSpan"]),
                    iColSpan = Helper.GetIntValue(field["iColSpan"]),
                };
                (Helper.GetIntValue(field["bTableType"]) == 1 ? layout.bodyPageViewFieldDS : layout.headerPageViewFieldDS).Add(fieldDS);
            }
            return layout;
        }
    }
}
