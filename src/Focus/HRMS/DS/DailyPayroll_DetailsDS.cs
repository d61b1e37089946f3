using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// One day of daily payroll inputs (tPay_DailyPayroll_Details): the hours, the attendance, the tags and the values
    /// of daily-input components.
    /// </summary>
    public class DailyPayroll_DetailsDS
    {
        public long dDate { get; set; }

        public int iShiftId { get; set; }

        public double fWorkedHours { get; set; }

        public double fNormalHours { get; set; }

        /// <summary>
        /// Overtime on a working day, before and after the shift.
        /// </summary>
        public double fOTHours { get; set; }

        /// <summary>
        /// Overtime on a weekly off, public holiday or leave day, and beyond half the shift on a half-day holiday.
        /// </summary>
        public double fHolidayOTHours { get; set; }

        /// <summary>
        /// 1 for a day worked.
        /// </summary>
        public float fPresent { get; set; }

        /// <summary>
        /// The day's leave: 1, or 0.5 for half a day.
        /// </summary>
        public float fLeave { get; set; }

        /// <summary>
        /// Hours of compensatory off granted by overtime forms.
        /// </summary>
        public float fCompOff { get; set; }

        public List<string> iTagList { get; set; }

        /// <summary>
        /// Daily-input component id → value.
        /// </summary>
        public Dictionary<int, decimal> dicInputs { get; set; }
    }
}
