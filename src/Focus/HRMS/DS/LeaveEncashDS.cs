namespace Focus.HRMS.DS
{
    /// <summary>
    /// A leave encashment of an employee in a pay period (tPay_LeaveEncashment).
    /// </summary>
    public class LeaveEncashDS
    {
        public int iTransId { get; set; }
        public string sDocNo { get; set; }
        public int iEmpId { get; set; }
        public long dDate { get; set; }
        public int iPayFrequencyPeriodId { get; set; }
        /// <summary>
        /// The first and last day of the pay period.
        /// </summary>
        public long dPeriodFrom { get; set; }
        public long dPeriodTo { get; set; }
        public int iPaymentType { get; set; }
        public string sRemarks { get; set; }
    }
}
