namespace Focus.HRMS.DS
{
    /// <summary>
    /// A leave application of an employee (tPay_LeaveApplication).
    /// </summary>
    public class LeaveApplicationDS
    {
        public long dFromDate { get; set; }
        public long dToDate { get; set; }
        /// <summary>
        /// The days of leave; below 1 for part of a day.
        /// </summary>
        public float fDuration { get; set; }
        /// <summary>
        /// Which ends of the leave are half days: 1 the last day, 2 the first day, 3 both.
        /// </summary>
        public int iHalfDay { get; set; }
    }
}
