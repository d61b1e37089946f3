namespace Focus.HRMS.DS
{
    /// <summary>
    /// The details of an ETDS revision.
    /// </summary>
    public class Etds_DetailsDS
    {
        /// <summary>
        /// The revision.
        /// </summary>
        public int iEtdsDetailsId { get; set; }

        public int iTemplateId { get; set; }

        public int iFinancialYear { get; set; }

        public int dDateOfRevision { get; set; }

        public int dDateOfApplicable { get; set; }
    }
}
