namespace Focus.HRMS.DS
{
    /// <summary>
    /// A day of a timesheet summary: its flag, the character code of P present, A absent, L leave, H public holiday, W
    /// weekly off, or 92/93 half a day present in the first/second half.
    /// </summary>
    public class DayWiseData
    {
        public long dDate { get; set; }

        public int iFlag { get; set; }
    }
}
