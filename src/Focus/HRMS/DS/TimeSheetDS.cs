namespace Focus.HRMS.DS
{
    /// <summary>
    /// A top-up of an employee's timesheet (tPay_TimeSheetTopUp): a value of a daily-input component on a day.
    /// </summary>
    public class TimeSheetDS
    {
        public int iEmpId { get; set; }

        public long dDate { get; set; }

        public int iComponentId { get; set; }

        public decimal fValue { get; set; }
    }
}
