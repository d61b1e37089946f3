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

        /// <summary>
        /// What the employee (Value) may take of the leave group (Value1, cPay_Leave_Details.iLeaveDetailsId) from Value2
        /// to Value3 (int dates; Value3 0 for Value2 alone): the leave component, the days the dates take (the weekly
        /// offs and public holidays the group leaves out not counted) and the balance.
        /// </summary>
        LeaveApplicationDS GetEligibilityLeavesInTimeCard(ValueNamePair request);

        /// <summary>
        /// 1 when the leave group (cPay_Leave_Details.iLeaveDetailsId) is annual leave, else 0.
        /// </summary>
        int GetLOPGroupLeaves(int iLeaveGroupId);

        /// <summary>
        /// Saves the employee's new application for the leave group (iLeaveGroupType) with the next leave-application
        /// document number unless it has one; answers its iTransId, or 0 when the dates overlap another application
        /// of the employee or the days are more than the balance.
        /// </summary>
        int saveLeavesESS(LeaveApplicationDS leaveApplicationDS);
    }
}
