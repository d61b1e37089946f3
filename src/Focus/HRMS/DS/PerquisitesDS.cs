namespace Focus.HRMS.DS
{
    /// <summary>
    /// A perquisite of an ETDS revision: the list-master entry (iTransId) it is.
    /// </summary>
    public class PerquisitesDS
    {
        public int iPerquisitId { get; set; }

        public int iEtdsDetailsId { get; set; }

        public int iTransId { get; set; }

        public string sCode { get; set; }

        public string sName { get; set; }
    }
}
