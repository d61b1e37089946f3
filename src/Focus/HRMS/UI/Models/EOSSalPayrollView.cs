namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// An end-of-service salary record of a payroll run.
    /// </summary>
    public class EOSSalPayrollView
    {
    }
}
