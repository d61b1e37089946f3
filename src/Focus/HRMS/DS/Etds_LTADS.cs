namespace Focus.HRMS.DS
{
    /// <summary>
    /// The leave travel allowance exemption of an ETDS revision.
    /// </summary>
    public class Etds_LTADS
    {
        public int iLtaId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
