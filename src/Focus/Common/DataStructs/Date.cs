using System;

namespace Focus.Common.DataStructs
{
    /// <summary>
    /// Dates packed into integers as (year &lt;&lt; 16) | (month &lt;&lt; 8) | day.
    /// </summary>
    public static class Date
    {
        public static int DateToInt(DateTime date)
        {
            return (date.Year << 16) | (date.Month << 8) | date.Day;
        }
    }
}
