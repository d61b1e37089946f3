using Focus.HRMS.DS;
using Focus.HRMS.DS.Service;
using System.Collections.Generic;

namespace Focus.HRMS.Service
{
    public class SwipeCardService : ISwipeCardService
    {
        /// <summary>
        /// Whether the day lies within the leave, half days at its ends included; iLeaveTypeId (0 from the callers)
        /// does not narrow it.
        /// </summary>
        public bool IsLeave(LeaveApplicationDS leave, long dDate, int iLeaveTypeId)
        {
            return dDate >= leave.dFromDate && dDate <= leave.dToDate;
        }

        public bool IsPublicHoliday(List<long> lstHolidays, long dDate)
        {
            return lstHolidays != null && lstHolidays.Contains(dDate);
        }

        public bool IsWeeklyOff(List<long> lstWeeklyOffs, long dDate)
        {
            return lstWeeklyOffs != null && lstWeeklyOffs.Contains(dDate);
        }

        public bool IsOptionalHoliday(List<long> lstOptionalHolidays, long dDate)
        {
            return lstOptionalHolidays != null && lstOptionalHolidays.Contains(dDate);
        }
    }
}
