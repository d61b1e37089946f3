namespace Focus.HRMS.DS
{
    /// <summary>
    /// The conveyance exemption of an ETDS revision.
    /// </summary>
    public class Etds_ConveyanceDS
    {
        public int iConvId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
