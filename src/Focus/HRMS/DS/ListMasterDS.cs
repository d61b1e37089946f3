namespace Focus.HRMS.DS
{
    /// <summary>
    /// An entry of the list master (tPay_ListMaster).
    /// </summary>
    public class ListMasterDS
    {
        public int iTransId { get; set; }

        /// <summary>
        /// Its type (MasterType).
        /// </summary>
        public int iTypeId { get; set; }

        public string sCode { get; set; }

        public string sName { get; set; }

        public string sDescription { get; set; }
    }
}
