namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A vacation-salary record of a payroll run.
    /// </summary>
    public class VacPayrollView
    {
    }
}
