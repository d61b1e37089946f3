namespace Focus.HRMS.DS
{
    /// <summary>
    /// The payroll run a document is made for.
    /// </summary>
    public enum PayrollType
    {
        None
    }
}
