namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee status a deduction applies to.
    /// </summary>
    public class Deductions_EmpSatus_DetailsDS
    {
        public int iDeductions { get; set; }
    }
}
