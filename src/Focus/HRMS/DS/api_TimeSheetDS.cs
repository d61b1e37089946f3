using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// The timesheet of employees in a range: their summary rows, their actual punches, the averages and the day flags
    /// of the first.
    /// </summary>
    public class api_TimeSheetDS
    {
        public List<TimeSheetAvrgDS> lstTimeSheetAvrgs { get; set; }

        public List<api_ActualPunches> lstActualPunches { get; set; }

        public api_TimeSheetAvg api_TimeSheetAvg { get; set; }

        public List<MonthWiseData> lstMonthWiseData { get; set; }
    }
}
