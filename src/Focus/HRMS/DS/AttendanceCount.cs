namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee's attendance over a range of days, from the daily payroll (tPay_DailyPayroll_Details).
    /// </summary>
    public class AttendanceCount
    {
        public string sEmpCode { get; set; }

        public string sEmpName { get; set; }

        /// <summary>
        /// The days of the range with daily payroll details.
        /// </summary>
        public int iDays { get; set; }

        public decimal fPresentDays { get; set; }

        public decimal fLeaveDays { get; set; }
    }
}
