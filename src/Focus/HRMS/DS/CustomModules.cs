namespace Focus.HRMS.DS
{
    /// <summary>
    /// The module ids of the masters (iTypeId of their fields).
    /// </summary>
    public enum CustomModules
    {
        Employee = 2996
    }
}
