using System;

namespace Focus.Common.DataStructs
{
    /// <summary>
    /// Dates packed into integers, as FPayDate packs them.
    /// </summary>
    public static class Date
    {
        public static int DateToInt(DateTime date)
        {
            return Focus.HRMS.DS.FPayDate.DateToInt(date);
        }
    }
}
