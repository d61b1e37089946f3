using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// The days of a month in a timesheet summary.
    /// </summary>
    public class MonthWiseData
    {
        public int iYear { get; set; }

        public int iMonth { get; set; }

        public List<DayWiseData> daywisee { get; set; }
    }
}
