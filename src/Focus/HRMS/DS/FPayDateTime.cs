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
            return ((long)((dtDateTime.Year << 16) | (dtDateTime.Month << 8) | dtDateTime.Day) << 32)
                | (long)((dtDateTime.Hour << 16) | (dtDateTime.Minute << 8) | dtDateTime.Second);
        }

        public static DateTime IntToDateTime(long iDateTime)
        {
            int iDate = (int)(iDateTime >> 32), iTime = (int)(iDateTime & 0xFFFFFFFF);
            return new DateTime(iDate >> 16, (iDate >> 8) & 0xFF, iDate & 0xFF, iTime >> 16, (iTime >> 8) & 0xFF, iTime & 0xFF);
        }
    }
}
