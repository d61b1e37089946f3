using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The checks of swipe days against leaves and the calendar.
    /// </summary>
    public interface ISwipeCardService
    {
        /// <summary>
        /// Whether the leave application covers the day.
        /// </summary>
        bool IsLeave(LeaveApplicationDS leave, long dDate, int iLeaveTypeId);

        bool IsPublicHoliday(List<long> lstHolidays, long dDate);

        bool IsWeeklyOff(List<long> lstWeeklyOffs, long dDate);

        bool IsOptionalHoliday(List<long> lstOptionalHolidays, long dDate);
    }
}
