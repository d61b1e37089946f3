namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee status an earning applies to.
    /// </summary>
    public class Earnings_EmpSatus_DetailsDS
    {
        public int iEarningsId { get; set; }
    }
}
