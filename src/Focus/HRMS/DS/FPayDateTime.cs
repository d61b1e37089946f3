using System;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// Integer date-times: the integer date, (year &lt;&lt; 16) | (month &lt;&lt; 8) | day, in the high 32 bits and the time,
    /// (hour &lt;&lt; 16) | (minute &lt;&lt; 8) | second, in the low 32 bits, as the database function dbo.fCore_DateTimeToInt packs them.
    /// </summary>
    public static class FPayDateTime
    {
        public static long DateTimeToInt(DateTime dtDateTime)
        {
            return ((long)FPayDate.DateToInt(dtDateTime) << 32) | (long)FPayTime.TimeToInt(dtDateTime);
        }

        public static DateTime IntToDateTime(long iDateTime)
        {
            return FPayDate.IntToDate(iDateTime >> 32, true).Value + FPayTime.IntToTime(iDateTime & 0xFFFFFFFF);
        }
    }
}
