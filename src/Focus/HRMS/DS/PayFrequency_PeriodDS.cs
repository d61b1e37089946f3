namespace Focus.HRMS.DS
{
    /// <summary>
    /// A period of a pay frequency (cuPay_PayFrequencyPeriod_Details).
    /// </summary>
    public class PayFrequency_PeriodDS
    {
        public int iPayFrequencyPeriodId { get; set; }

        public string sPeriodName { get; set; }

        public int dFromDate { get; set; }

        public int dToDate { get; set; }
    }
}
