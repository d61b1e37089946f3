namespace Focus.HRMS.DS
{
    /// <summary>
    /// A field of a master with the value it holds for one record.
    /// </summary>
    public class FMasterFieldInfoDS
    {
        public int iFieldId { get; set; }

        public string sFieldName { get; set; }

        public string sCaption { get; set; }

        public int iDataTypeId { get; set; }

        /// <summary>
        /// Whether the field is a grid whose rows are kept in a table of their own.
        /// </summary>
        public bool bTableType { get; set; }

        public bool bHidden { get; set; }

        /// <summary>
        /// The value; for a grid, its rows.
        /// </summary>
        public object sValue { get; set; }
    }
}
