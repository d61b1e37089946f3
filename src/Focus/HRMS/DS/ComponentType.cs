namespace Focus.HRMS.DS
{
    /// <summary>
    /// The kind of a payroll component (cPay_Components.iType).
    /// </summary>
    public enum ComponentType
    {
        DailyInput = 0,
        MonthlyInput = 1,
        Earning = 2,
        Deduction = 3,
        Loan = 4,
        Leaves = 5,
    }
}
