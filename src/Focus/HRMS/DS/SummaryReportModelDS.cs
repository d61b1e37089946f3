/*
 * Carries one employee's timesheet summary. It holds the employee's id, name and code, the shift
 * and calendar names, and the missed-punch count. The per-kind day figures are floats, so
 * fractional days can be held. Time figures are held as text. MonthList and DayPunches hold the
 * month and punch detail behind the totals.
 */
using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A timesheet summary of an employee, as the repository reads it from the daily payroll.
    /// </summary>
    public class SummaryReportModelDS
    {
        public int UserId { get; set; }

        public string UserName { get; set; }

        public string sCode { get; set; }

        public string sShiftName { get; set; }

        public string sCalenderName { get; set; }

        public int iMissedPunches { get; set; }

        public float fInTime { get; set; }

        public float fLate { get; set; }

        public float fInformed { get; set; }

        public float fOnTour { get; set; }

        public float fOnField { get; set; }

        public float fHalfDay { get; set; }

        public float fOnLeave { get; set; }

        public float fLOPLeave { get; set; }

        public float fAbsent { get; set; }

        public float fHoliday { get; set; }

        public float fKnockOff { get; set; }

        public float fWorkingDay { get; set; }

        public float fDayPresent { get; set; }

        public float fTotal { get; set; }

        public float fWorkingDayForAvg { get; set; }

        /// <summary>
        /// Despite the f prefix, this and the next two properties are strings, holding times
        /// already formatted as text.
        /// </summary>
        public string fAverageTime { get; set; }

        public string fTotalHrs { get; set; }

        public string fAverageHrs { get; set; }

        public List<MonthWiseData> MonthList { get; set; }

        public List<api_ActualPunches> DayPunches { get; set; }
    }
}
