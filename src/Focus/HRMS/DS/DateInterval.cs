namespace Focus.HRMS.DS
{
    /// <summary>
    /// The unit FPayDate.DateDiff counts in.
    /// </summary>
    public enum DateInterval
    {
        Day
    }
}
