using Focus.HRMS.DS;
using System.Collections.Generic;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A timesheet summary of an employee: the days by kind, the hours, and the month-wise day flags.
    /// </summary>
    public class SummaryReportModel
    {
        public int UserId { get; set; }

        public string UserName { get; set; }

        public string sCode { get; set; }

        public string sShiftName { get; set; }

        public string sCalenderName { get; set; }

        /// <summary>
        /// Days with a swipe in but none out.
        /// </summary>
        public int iMissedPunches { get; set; }

        /// <summary>
        /// Days come in by the shift's start.
        /// </summary>
        public float fInTime { get; set; }

        /// <summary>
        /// Days come in after the shift's start.
        /// </summary>
        public float fLate { get; set; }

        public float fInformed { get; set; }

        public float fOnTour { get; set; }

        public float fOnField { get; set; }

        public float fHalfDay { get; set; }

        public float fOnLeave { get; set; }

        public float fLOPLeave { get; set; }

        public float fAbsent { get; set; }

        /// <summary>
        /// Public holidays and weekly offs.
        /// </summary>
        public float fHoliday { get; set; }

        public float fPublicHolidays { get; set; }

        public float fWeeklyoffs { get; set; }

        /// <summary>
        /// Days left before the shift's end.
        /// </summary>
        public float fKnockOff { get; set; }

        public float fWorkingDay { get; set; }

        public float fDayPresent { get; set; }

        /// <summary>
        /// Days in the range.
        /// </summary>
        public float fTotal { get; set; }

        /// <summary>
        /// Days the average hours are taken over.
        /// </summary>
        public float fWorkingDayForAvg { get; set; }

        /// <summary>
        /// The average time in, "HH:mm".
        /// </summary>
        public string fAverageTime { get; set; }

        /// <summary>
        /// "HH:mm".
        /// </summary>
        public string fTotalHrs { get; set; }

        /// <summary>
        /// "HH:mm".
        /// </summary>
        public string fAverageHrs { get; set; }

        public List<MonthWiseData> MonthList { get; set; }

        public List<api_ActualPunches> DayPunches { get; set; }
    }
}
