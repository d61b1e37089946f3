namespace Focus.HRMS.DS
{
    /// <summary>
    /// The hours of compensatory off an overtime form (tPay_OTForm) grants an employee on a day.
    /// </summary>
    public class OTFormDS
    {
        public int iEmpId { get; set; }

        public long dDate { get; set; }

        public float fHours { get; set; }
    }
}
