namespace Focus.HRMS.DS
{
    /// <summary>
    /// The leave encashment exemption of an ETDS revision.
    /// </summary>
    public class Etds_LeaveEncashmentDS
    {
        public int iLvEncashId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
