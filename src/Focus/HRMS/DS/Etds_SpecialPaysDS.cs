namespace Focus.HRMS.DS
{
    /// <summary>
    /// A special pay of an ETDS revision.
    /// </summary>
    public class Etds_SpecialPaysDS
    {
        public int iSpecialPaysId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
