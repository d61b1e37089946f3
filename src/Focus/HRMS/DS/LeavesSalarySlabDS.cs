namespace Focus.HRMS.DS
{
    /// <summary>
    /// A salary slab of a leave component.
    /// </summary>
    public class LeavesSalarySlabDS
    {
        public int iLeavesSalarySlabID { get; set; }

        public int iLeaveDetailsId { get; set; }
    }
}
