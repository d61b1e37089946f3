using Focus.HRMS.DS.Messages;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The pay tags behind the daily payroll inputs.
    /// </summary>
    public interface IDailyPayrollService
    {
        /// <summary>
        /// The pay tags of the pay group's tag set, in their order.
        /// </summary>
        List<TagDetailsDS> PagTagDetails(int iPayGroupId);

        /// <summary>
        /// The employee's value of each pay tag of the pay group at the date, in the tags' order; "0" for a tag
        /// without a value.
        /// </summary>
        List<string> LoadTagDetails(int iEmpId, long dDate, int iPayGroupId, string sCompanyCode = null);

        /// <summary>
        /// The daily payroll records (tPay_DailyPayroll) of the employee (0: every employee) in the pay group and
        /// period, made under the entry type, that overlap dFromDate to dToDate (only iTransId when it is above 0),
        /// with their details; in the database of sCompanyCode (null: the logged-in company's).
        /// </summary>
        List<DailyPayrollDS> LoadDailyPayrollDetails(long dFromDate, long dToDate, int iEmpId, int iDailyPayrollEntryType, int iPayGroupId, int iTransId, string sCompanyCode, int iPayFrequencyPeriodId);

        /// <summary>
        /// Rolls the days from dFromDate through dToDate of the records into the monthly payroll of the period
        /// (tPay_MonthlyPayroll), one row per employee and tag combination, replacing the employee's rows of the
        /// period; sBackupPayrollBatchCode is kept on the rows. Answers a DailyPayrollResponseMessage.
        /// </summary>
        IResponseMessage SaveDailyToMonthlyPayroll(DailyPayrollRequestMessage request, long dFromDate, long dToDate, int iPayFrequencyPeriodId, int iPayGroupId,
            string sCompanyCode, IProgressManager progressManager, string sBackupPayrollBatchCode);

        /// <summary>
        /// Saves a daily payroll record with its details and returns its id.
        /// </summary>
        int SaveDailyPayroll(DailyPayrollDS record, string sCompanyCode);

        /// <summary>
        /// The employee's pay group at the date (its latest revision's).
        /// </summary>
        int GetPayGroup(int iEmpId, long iDate);
    }
}
