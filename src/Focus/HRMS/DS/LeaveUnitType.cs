namespace Focus.HRMS.DS
{
    /// <summary>
    /// The leave status of a timesheet row: on leave for the day, for some hours, or a holiday.
    /// </summary>
    public enum LeaveUnitType
    {
        FullDay = 1,
        Hours = 2,
        IsHoliday = 3,
    }
}
