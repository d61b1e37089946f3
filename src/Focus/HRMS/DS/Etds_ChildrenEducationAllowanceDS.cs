namespace Focus.HRMS.DS
{
    /// <summary>
    /// The children's education allowance exemption of an ETDS revision.
    /// </summary>
    public class Etds_ChildrenEducationAllowanceDS
    {
        public int iChildEduId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
