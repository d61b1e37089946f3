namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee status a loan applies to.
    /// </summary>
    public class Loans_EmpSatus_DetailsDS
    {
        public int iLoanDetailsId { get; set; }
    }
}
