using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;

namespace Focus.HRMS.Repository
{
    /// <summary>
    /// The fields placed on the layouts (cPay_PageViewField) of the session's company.
    /// </summary>
    public class PageViewFieldRepository
    {
        /// <summary>
        /// Where a field added to the group goes: below its header fields (bTableType 0), or right of its
        /// body columns (1). Null when the group holds no such fields.
        /// </summary>
        public PageViewFieldDS GetMaxColRowIndex(int iLayoutId, int iGroupId, int bTableType)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                bTableType == 0
                    ? "select max(iRowIndex + iRowSpan) iRowIndex, min(iColIndex) iColIndex from cPay_PageViewField where iLayoutId = @p0 and iGroupId = @p1 and bTableType = @p2"
                    : "select min(iRowIndex) iRowIndex, max(iColIndex + iColSpan) iColIndex from cPay_PageViewField where iLayoutId = @p0 and iGroupId = @p1 and bTableType = @p2",
                iLayoutId, iGroupId, bTableType);
            if (rows.Count == 0 || rows[0]["iRowIndex"] == null)
                return null;
            return new PageViewFieldDS
            {
                iLayoutId = iLayoutId,
                iGroupId = iGroupId,
                iRowIndex = Helper.GetIntValue(rows[0]["iRowIndex"]),
                iColIndex = Helper.GetIntValue(rows[0]["iColIndex"]),
            };
        }
    }
}
