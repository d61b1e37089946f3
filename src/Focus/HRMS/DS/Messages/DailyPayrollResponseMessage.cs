namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The answer to a roll-up into monthly payroll.
    /// </summary>
    public class DailyPayrollResponseMessage : ResponseMessage
    {
    }
}
