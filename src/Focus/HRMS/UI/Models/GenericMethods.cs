/*
 * Reads the placed fields of one layout group and sorts them into a LayoutDetailsModel's header
 * and grid lists. A single query joins the placed fields with their layout, group, core field and
 * field info rows, ordered by row index and then column index. Each result row becomes a
 * PageViewFieldDS appended to the model. The caller's model is filled in place, so calling this
 * for several groups gathers all their fields in one model.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// Reads of the layouts of the session's company.
    /// </summary>
    public class GenericMethods
    {
        /// <summary>
        /// The fields placed in the group of the layout, in the order of their rows and columns, into the given
        /// model's lists (a new model when none is given).
        /// </summary>
        public LayoutDetailsModel GetLayoutDetails(int iLayoutId, int iGroupId, LayoutDetailsModel layoutDetailsModel)
        {
            // A given model keeps what it already holds, and the new fields are appended after it.
            layoutDetailsModel = layoutDetailsModel ?? new LayoutDetailsModel();
            // The inner join drops placed fields whose layout row is missing. The left joins keep
            // a field that has no group, core field or field info row; its string columns then
            // read as null. FI.iGroupId is aliased iModuleGroupId to keep it apart from the layout
            // group PF.iGroupId.
            foreach (RowValue row in CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select PF.iLayoutId, L.iModuleId, PF.iGroupId, G.sGroupName, G.sCaption sGroupCaption, PF.iFieldId, FI.iGroupId iModuleGroupId,"
                + " PF.sCaption, CF.iDataTypeId, PF.iDisplayControlType, PF.sDefaultValue, PF.iDisplayOrder, PF.iType, PF.iRowIndex, PF.iColIndex,"
                + " PF.iRowSpan, PF.iColSpan, PF.bInternalStdField, PF.bTableType from cPay_PageViewField PF"
                + " inner join cPay_Layout L on L.iLayoutId = PF.iLayoutId"
                + " left join cPay_PageViewGroups G on G.iGroupId = PF.iGroupId"
                + " left join cCore_Fields CF on CF.iFieldId = PF.iFieldId"
                + " left join cPay_FieldInfo FI on FI.iFieldId = PF.iFieldId"
                + " where PF.iLayoutId = @p0 and PF.iGroupId = @p1 order by PF.iRowIndex, PF.iColIndex", iLayoutId, iGroupId))
            {
                // bTableType picks the list: true adds the field to bodyFieldDs and false to
                // headerFields. Within each list the row-then-column order of the query holds; for
                // example, cells (1,2), (2,1) and (1,1) come out as (1,1), (1,2), (2,1).
                PageViewFieldDS field = new PageViewFieldDS
                {
                    iLayoutId = Helper.GetIntValue(row["iLayoutId"]),
                    iModuleId = Helper.GetIntValue(row["iModuleId"]),
                    iGroupId = Helper.GetIntValue(row["iGroupId"]),
                    sGroupName = row["sGroupName"] as string,
                    sGroupCaption = row["sGroupCaption"] as string,
                    iFieldId = Helper.GetIntValue(row["iFieldId"]),
                    iModuleGroupId = Helper.GetIntValue(row["iModuleGroupId"]),
                    sCaption = row["sCaption"] as string,
                    iDataTypeId = Helper.GetIntValue(row["iDataTypeId"]),
                    iDisplayControlType = Helper.GetIntValue(row["iDisplayControlType"]),
                    sDefaultValue = row["sDefaultValue"] as string,
                    iDisplayOrder = Helper.GetIntValue(row["iDisplayOrder"]),
                    iType = Helper.GetIntValue(row["iType"]),
                    iRowIndex = Helper.GetIntValue(row["iRowIndex"]),
                    iColIndex = Helper.GetIntValue(row["iColIndex"]),
                    iRowSpan = Helper.GetIntValue(row["iRowSpan"]),
                    iColSpan = Helper.GetIntValue(row["iColSpan"]),
                    bInternalStdField = Helper.GetIntValue(row["bInternalStdField"]),
                };
                (Helper.GetBoolValue(row["bTableType"]) ? layoutDetailsModel.bodyFieldDs : layoutDetailsModel.headerFields).Add(field);
            }
            return layoutDetailsModel;
        }
    }
}
