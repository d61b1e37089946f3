namespace Focus.HRMS.DS
{
    /// <summary>
    /// A field of a module (vPay_Fields): its column, the table that holds it, and whether that table is the
    /// header (bTableType 0) or a grid (1).
    /// </summary>
    public class Transaction_Fields
    {
        public int iFieldId { get; set; }

        public string sFieldName { get; set; }

        public int iDataTypeId { get; set; }

        public string sTableName { get; set; }

        public int bTableType { get; set; }
    }
}
