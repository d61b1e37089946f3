using Focus.Common.DataStructs;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    public interface IEmployeeRepository
    {
        /// <summary>
        /// The columns of the employee-information report, in column order: ID the data-type id, Name the caption
        /// in the given language, Tag the field name.
        /// </summary>
        List<IdNamePair> LoadEmployeeInformationColumns(int iLanguageId, bool bIncludeHidden);

        /// <summary>
        /// The role assigned to the employee, 0 when there is none.
        /// </summary>
        int GetEmployeeRole(int iEmpId);

        /// <summary>
        /// The first ERP user (by id) who has the role; iDefaultUserId when none has.
        /// </summary>
        int GetUserIdFromRoleId(int iRoleId, int iDefaultUserId);

        /// <summary>
        /// The employee's last working day in the latest revision; 0 when none is set.
        /// </summary>
        long LastWorkingDate(int iEmpId);

        /// <summary>
        /// The days from dFromDate through dToDate that fall on the weekly offs of the pay group, or of the employee's
        /// pay group when iPayGroupId is 0, in the database of sCompanyCode (null: the logged-in company).
        /// iPayrollCalculationDetailsId and iLeaveTypeId do not narrow the list.
        /// </summary>
        List<long> getWeeklyOffs(int iEmpId, long dFromDate, long dToDate, int iPayrollCalculationDetailsId, int iPayGroupId, int iLeaveTypeId, string sCompanyCode = null);

        /// <summary>
        /// The public holidays (not the optional ones) from dFromDate through dToDate of the pay group, or of the
        /// employee's pay group when iPayGroupId is 0, in the database of sCompanyCode (null: the logged-in company).
        /// iPayrollCalculationDetailsId and iLeaveTypeId do not narrow the list.
        /// </summary>
        List<long> getPublicHolidays(int iEmpId, long dFromDate, long dToDate, int iPayrollCalculationDetailsId, int iPayGroupId, int iLeaveTypeId, string sCompanyCode = null);

        /// <summary>
        /// The employee's latest revision with its salary components; null when the employee has none.
        /// </summary>
        EmployeeRevisionDS GetLatestRevision(int iEmployeeId);

        /// <summary>
        /// Adds the revision with its salary components; the columns it does not set carry over from the latest revision, if any.
        /// </summary>
        void SaveRevision(EmployeeRevisionDS revision);

        /// <summary>
        /// Records an increment, transfer or promotion and the revision it made; returns the record's id.
        /// </summary>
        int SaveTranPromoIncrement(EmployeeTranPromoIncreamentDS change, int iRevisionId, int iCreatedBy);

        /// <summary>
        /// The ids among the given ones that are no payroll component.
        /// </summary>
        List<int> GetUnknownComponents(IEnumerable<int> componentIds);

        /// <summary>
        /// The top-ups of the employees' timesheets (tPay_TimeSheetTopUp) from dFromDate through dToDate, by employee.
        /// </summary>
        Dictionary<int, List<TimeSheetDS>> GetLstTopUpList(List<int> lstEmpIds, long dFromDate, long dToDate);
    }
}
