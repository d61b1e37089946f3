namespace Focus.HRMS.DS
{
    /// <summary>
    /// The provident fund deduction of an ETDS revision.
    /// </summary>
    public class Etds_ProvidentFundDS
    {
        public int iPfId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
