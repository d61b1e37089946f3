/*
 * Holds one shift-assignment document: its number, type and date range as long values, and three
 * employee lists, namely weekly plans, daily rows and the assignment view.
 */
using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A shift-assignment document (tPay_ShiftAssignment): iType 1 a weekly plan expanded into daily rows.
    /// </summary>
    public class ShiftAssignmentDS
    {
        /// <summary>
        /// Only the daily list is created here, so the weekly and assignment lists stay null until
        /// a caller sets them.
        /// </summary>
        public ShiftAssignmentDS()
        {
            shiftdailyassignmentdetailsDSList = new List<ShiftDailyAssignment_DetailsDS>();
        }

        public string sDocNo { get; set; }

        public int iType { get; set; }

        public long dFromDate { get; set; }

        public long dToDate { get; set; }

        public List<ShiftWeeklyAssignment_DetailsDS> shiftweeklyassignmentdetailsDSList { get; set; }

        public List<ShiftDailyAssignment_DetailsDS> shiftdailyassignmentdetailsDSList { get; set; }

        public List<ShiftAssignment_DetailsDS> shiftassignmentdetailsDSList { get; set; }
    }
}
