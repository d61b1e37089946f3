namespace Focus.HRMS.DS
{
    /// <summary>
    /// An eligibility slab of a leave component.
    /// </summary>
    public class LeaveEligibilitySlabDS
    {
        public int iLeaveEligibilitySlabID { get; set; }

        public int iLeaveDetailsId { get; set; }
    }
}
