namespace Focus.HRMS.DS
{
    /// <summary>
    /// The days a pay frequency counts in a month.
    /// </summary>
    public enum CalendarStaticDays
    {
        _30 = 30,
    }
}
