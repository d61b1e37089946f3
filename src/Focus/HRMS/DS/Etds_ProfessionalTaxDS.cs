namespace Focus.HRMS.DS
{
    /// <summary>
    /// The professional tax deduction of an ETDS revision.
    /// </summary>
    public class Etds_ProfessionalTaxDS
    {
        public int iPtId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
