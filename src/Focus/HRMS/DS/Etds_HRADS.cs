namespace Focus.HRMS.DS
{
    /// <summary>
    /// The house-rent allowance exemption of an ETDS revision.
    /// </summary>
    public class Etds_HRADS
    {
        public int iHraId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
