namespace Focus.HRMS.DS
{
    /// <summary>
    /// A period of a pay frequency (cuPay_PayFrequencyPeriod_Details).
    /// </summary>
    public class PayPeriodDS
    {
        public int iPayFrequencyPeriodId { get; set; }

        public string sPeriodName { get; set; }

        public long dFromDate { get; set; }

        public long dToDate { get; set; }
    }
}
