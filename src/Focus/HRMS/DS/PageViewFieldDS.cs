
namespace Focus.HRMS.DS
{
    /// <summary>
    /// A field placed on a layout: its group, its position and span, and how it shows.
    /// </summary>
    public class PageViewFieldDS
    {
        public int iLayoutId { get; set; }

        public int iModuleId { get; set; }

        public int iGroupId { get; set; }

        public string sGroupName { get; set; }

        public string sGroupCaption { get; set; }

        public int iFieldId { get; set; }

        /// <summary>
        /// The module field group of the field.
        /// </summary>
        public int iModuleGroupId { get; set; }

        public string sCaption { get; set; }

        public int iDataTypeId { get; set; }

        public int iDisplayControlType { get; set; }

        public string sDefaultValue { get; set; }

        public int iDisplayOrder { get; set; }

        public int iType { get; set; }

        public int iRowIndex { get; set; }

        public int iColIndex { get; set; }

        public int iRowSpan { get; set; }

        public int iColSpan { get; set; }

        /// <summary>
        /// 1 for the program's own standard fields (ids 75000 to 90000).
        /// </summary>
        public int bInternalStdField { get; set; }

        public string sFieldName { get; set; }

        public string sTableName { get; set; }

    }
}
