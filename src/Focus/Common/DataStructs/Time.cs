namespace Focus.Common.DataStructs
{
    /// <summary>
    /// A time of day.
    /// </summary>
    public struct Time
    {
        public Time(int hours)
        {
            Hours = hours;
        }

        public int Hours { get; }
    }
}
