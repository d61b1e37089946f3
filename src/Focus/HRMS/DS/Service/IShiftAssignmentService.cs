using Focus.HRMS.DS.Messages;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The shift assignments: documents (tPay_ShiftAssignment) with daily rows (tPay_ShiftDailyAssignment_Details)
    /// and weekly plans (tPay_ShiftWeeklyAssignment_Details).
    /// </summary>
    public interface IShiftAssignmentService
    {
        /// <summary>
        /// The employee's shift on each day from SRC_BackupDays days before dFromDate through dToDate, by the day as
        /// "dd-MM-yyyy" (the latest assignment of the day).
        /// </summary>
        Dictionary<string, int> GetShiftIdListForExternalApplication(int iEmpId, long dFromDate, long dToDate, int SRC_BackupDays);

        /// <summary>
        /// Saves the document with its daily rows and weekly plans, and moves the shift assignments' document number
        /// on; answers a ResponseMessage.
        /// </summary>
        IResponseMessage Save(ShiftAssignmentRequestMessage request);

        /// <summary>
        /// The employees' shifts by day from dFromDate through dToDate: of the pay group's employees when iPayGroupId
        /// is above 0, whose name holds sEmpName, of the shift sShiftId unless it is "0" or empty; in the database of
        /// sCompanyCode (null: the logged-in company's).
        /// </summary>
        List<ShiftAssignment_DetailsDS> LoadAllEmployees(long dFromDate, long dToDate, int iPayGroupId, string sCompanyCode, string sEmpName, string sShiftId);

        /// <summary>
        /// The weekly plans of the documents that overlap dFromDate to dToDate: of the pay group's employees when
        /// iPayGroupId is above 0, whose name holds sEmpName.
        /// </summary>
        List<ShiftWeeklyAssignment_DetailsDS> LoadAllEmployeesWeekly(long dFromDate, long dToDate, int iPayGroupId, string sCompanyCode, string sEmpName);
    }
}
