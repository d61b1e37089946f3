namespace Focus.HRMS.DS
{
    /// <summary>
    /// An exemption group of an ETDS revision: the list-master entry (iGroupTransId) it is.
    /// </summary>
    public class Etds_ExemptionGroupDS
    {
        public int iExempGroupId { get; set; }

        public int iEtdsDetailsId { get; set; }

        public int iGroupTransId { get; set; }

        public string sGroupName { get; set; }

        public string sCode { get; set; }

        public string sName { get; set; }

        public string sDescription { get; set; }
    }
}
