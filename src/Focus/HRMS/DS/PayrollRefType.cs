namespace Focus.HRMS.DS
{
    /// <summary>
    /// What a document is looked up for in the payroll.
    /// </summary>
    public enum PayrollRefType
    {
        CalculationPayroll
    }
}
