namespace Focus.HRMS.DS
{
    /// <summary>
    /// A field placed on a layout (cPay_PageViewField) with its definition (vPay_Fields).
    /// </summary>
    public class PageViewFieldDS
    {
        public int iLayoutId { get; set; }

        public int iModuleId { get; set; }

        public int iGroupId { get; set; }

        public string sGroupName { get; set; }

        public string sGroupCaption { get; set; }

        public int iFieldId { get; set; }

        public string sFieldName { get; set; }

        public string sCaption { get; set; }

        public string sTableName { get; set; }

        public int iModuleGroupId { get; set; }

        public int iDataTypeId { get; set; }

        public int iDisplayControlType { get; set; }

        public int iDisplayOrder { get; set; }

        public string sDefaultValue { get; set; }

        public int iType { get; set; }

        public int iRowIndex { get; set; }

        public int iColIndex { get; set; }

        public int iRowSpan { get; set; }

        public int iColSpan { get; set; }

        public int bInternalStdField { get; set; }
    }
}
