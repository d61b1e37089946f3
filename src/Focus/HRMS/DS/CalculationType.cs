namespace Focus.HRMS.DS
{
    /// <summary>
    /// How a component or a professional tax is calculated: SP by slabs of pay, TDS by a system parameter.
    /// </summary>
    public enum CalculationType
    {
        SP = 1,
        TDS = 2,
    }
}
