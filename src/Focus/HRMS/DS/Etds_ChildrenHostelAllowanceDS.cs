namespace Focus.HRMS.DS
{
    /// <summary>
    /// The children's hostel allowance exemption of an ETDS revision.
    /// </summary>
    public class Etds_ChildrenHostelAllowanceDS
    {
        public int iChildHostelAllId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
