namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee's return from a leave: the leave application and the day of return (int date), with the day the
    /// employee was due back and the days late that LeaveReturnModel.GetLateDays works out.
    /// </summary>
    public class ReturnFromLeaveDS
    {
        public int iLeaveApplicationId { get; set; }
        public long dReturnDate { get; set; }
        public long dExpectedReturnDate { get; set; }
        public int iLateDays { get; set; }
    }
}
