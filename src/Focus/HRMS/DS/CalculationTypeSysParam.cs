namespace Focus.HRMS.DS
{
    /// <summary>
    /// The system parameters an earning or deduction can be calculated by; the same numbers as SystemParameterTypes.
    /// </summary>
    public enum CalculationTypeSysParam
    {
        PT = 1,
        PF = 2,
        ESI = 3,
    }
}
