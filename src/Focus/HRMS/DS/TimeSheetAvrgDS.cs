using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee's swipes in a range, with the days off and leaves they are read against, for the timesheet summary.
    /// </summary>
    public class TimeSheetAvrgDS
    {
        public int iEmpId { get; set; }

        public string sCode { get; set; }

        public string sName { get; set; }

        public string sShiftName { get; set; }

        public long dFromDate { get; set; }

        public long dToDate { get; set; }

        public List<SwipeCard_DetailsDS> lstSwipes { get; set; }

        public List<long> lstWeeklyOffs { get; set; }

        public List<long> lstPublicHolidays { get; set; }

        public List<LeaveApplicationDS> lstLeaves { get; set; }
    }
}
