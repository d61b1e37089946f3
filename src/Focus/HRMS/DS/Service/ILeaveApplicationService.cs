using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The employees' leave applications.
    /// </summary>
    public interface ILeaveApplicationService
    {
        /// <summary>
        /// The employee's leave applications that overlap dFromDate to dToDate.
        /// </summary>
        List<LeaveApplicationDS> LeaveApplicationDetailsForDailyMultipleDays(int iEmpId, long dFromDate, long dToDate);

        /// <summary>
        /// The leave applications of the employees that overlap dFromDate to dToDate.
        /// </summary>
        List<LeaveApplicationDS> NewLeaveApplicationDetails(List<int> lstEmpIds, long dFromDate, long dToDate);
    }
}
