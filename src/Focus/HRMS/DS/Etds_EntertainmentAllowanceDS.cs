namespace Focus.HRMS.DS
{
    /// <summary>
    /// The entertainment allowance exemption of an ETDS revision.
    /// </summary>
    public class Etds_EntertainmentAllowanceDS
    {
        public int iEntAllowId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
