namespace Focus.HRMS.DS
{
    /// <summary>
    /// How a filter rule joins the rule before it.
    /// </summary>
    public enum Conjunction
    {
        None = 0,
        And = 1,
        Or = 2,
    }
}
