/*
 * Carries the aggregate figures of a timesheet summary: day counts as floats (working, present,
 * absent, leave, public holidays, weekly offs, total) and time figures as text.
 */
namespace Focus.HRMS.DS
{
    /// <summary>
    /// The averages of a timesheet summary.
    /// </summary>
    public class api_TimeSheetAvg
    {
        public float fWorkingDay { get; set; }

        public float fDayPresent { get; set; }

        public float fAbsent { get; set; }

        public float fOnLeave { get; set; }

        public float fPublicHolidays { get; set; }

        public float fWeeklyoffs { get; set; }

        public float fTotal { get; set; }

        public float fWorkingDayForAvg { get; set; }

        /// <summary>
        /// The three time figures are preformatted strings, not numbers.
        /// </summary>
        public string sAverageTime { get; set; }

        public string sTotalHrs { get; set; }

        public string sAverageHrs { get; set; }
    }
}
