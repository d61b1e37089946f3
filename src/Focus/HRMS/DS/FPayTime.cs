using Focus.Common.DataStructs;
using System;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// Times of day as the payroll stores them: integers packed as (hour &lt;&lt; 16) | (minute &lt;&lt; 8) | second,
    /// the low half of FPayDateTime's date-times.
    /// </summary>
    public class FPayTime
    {
        private readonly long iTime;

        public FPayTime(long iTime)
        {
            this.iTime = iTime;
        }

        /// <summary>
        /// The packed form of the time of day of t.
        /// </summary>
        public static int TimeToInt(DateTime t)
        {
            return (t.Hour << 16) | (t.Minute << 8) | t.Second;
        }

        /// <summary>
        /// The time of day of the packed value.
        /// </summary>
        public static TimeSpan IntToTime(long iTime)
        {
            return new TimeSpan((int)(iTime >> 16) & 0xFF, (int)(iTime >> 8) & 0xFF, (int)iTime & 0xFF);
        }

        public static explicit operator Time(FPayTime time)
        {
            return new Time(IntToTime(time.iTime).Hours);
        }
    }
}
