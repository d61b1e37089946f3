namespace Focus.HRMS.DS
{
    /// <summary>
    /// The kinds of system parameter (cPay_SystemParameters.iType); a parameter made by the program is named after
    /// its kind.
    /// </summary>
    public enum SystemParameterTypes
    {
        PT = 1,
        PF = 2,
        ESI = 3,
        ETDS = 4,
        Gratuity = 5,
    }
}
