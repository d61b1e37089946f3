namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A daily payroll record as the daily payroll screen lists it.
    /// </summary>
    public class DailyPayrollView
    {
        public int iTransId { get; set; }

        public int iEmpId { get; set; }
    }
}
