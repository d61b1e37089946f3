namespace Focus.HRMS.DS
{
    /// <summary>
    /// A deduction of an ETDS revision: the section 6A entry of the list master (iTransId) and its exemption group.
    /// </summary>
    public class Etds_DeductionDS
    {
        public int iExemptionId { get; set; }

        public int iEtdsDetailsId { get; set; }

        public int iTransId { get; set; }

        public int iExemptionGroupTransId { get; set; }

        public string sExemptionGroupName { get; set; }

        public string sCode { get; set; }

        public string sName { get; set; }

        public string sDescription { get; set; }
    }
}
