using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Service;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The daily payroll records (tPay_DailyPayroll) as the daily payroll screen handles them.
    /// </summary>
    public class DailyPayrollModel
    {
        /// <summary>
        /// The entry type the daily payroll records are made under, as DailyPayrollEntryType read it.
        /// </summary>
        public int iDailyPayrollEntryType { get; private set; }

        /// <summary>
        /// Reads the entry type from the program settings (cPay_Settings) and returns it.
        /// </summary>
        public int DailyPayrollEntryType()
        {
            iDailyPayrollEntryType = ((SeetingsResponseMessage)new SeetingsService().FindAll(new SeetingsRequestMessage())).settingsDS.iDailyPayrollEntryType;
            return iDailyPayrollEntryType;
        }

        /// <summary>
        /// The records of the pay group and period that overlap dFromDate to dToDate: of the employee iEmpId and of the
        /// employee coded sEmpCode when they are given (above 0, not empty); in the database of sCompanyCode (null:
        /// the logged-in company's).
        /// </summary>
        public List<DailyPayrollView> LoadDailyDataForExistingDeletion(long dFromDate, long dToDate, int iPayGroupId, string sCompanyCode, int iPayFrequencyPeriodId, int iEmpId, string sEmpCode)
        {
            return CommonMethodsRepository.Query(sCompanyCode ?? Helper.LoginCompanyCode,
                @"select d.iTransId, d.iEmpId from tPay_DailyPayroll d left join mPay_Employee e on e.iMasterId = d.iEmpId
                  where d.iPayGroupId = @p0 and d.iPayFrequencyPeriodId = @p1 and d.dFromDate <= @p3 and d.dToDate >= @p2
                  and (@p4 = 0 or d.iEmpId = @p4) and (@p5 = '' or e.sCode = @p5) order by d.iTransId",
                iPayGroupId, iPayFrequencyPeriodId, dFromDate, dToDate, iEmpId, sEmpCode ?? string.Empty)
                .Select(r => new DailyPayrollView { iTransId = Helper.GetIntValue(r["iTransId"]), iEmpId = Helper.GetIntValue(r["iEmpId"]) }).ToList();
        }

        /// <summary>
        /// Deletes the record with its details (only when it is the employee iEmpId's, when that is above 0), in the
        /// database of sCompanyCode (empty: the logged-in company's).
        /// </summary>
        public void Delete(int iTransId, string sCompanyCode, int iEmpId)
        {
            CommonMethodsRepository.Query(string.IsNullOrEmpty(sCompanyCode) ? Helper.LoginCompanyCode : sCompanyCode,
                @"delete from tPay_DailyPayroll_Inputs where iBodyId in (select d.iBodyId from tPay_DailyPayroll_Details d inner join tPay_DailyPayroll p on p.iTransId = d.iTransId
                      where p.iTransId = @p0 and (@p1 = 0 or p.iEmpId = @p1));
                  delete from tPay_DailyPayroll_Details where iTransId in (select iTransId from tPay_DailyPayroll where iTransId = @p0 and (@p1 = 0 or iEmpId = @p1));
                  delete from tPay_DailyPayroll where iTransId = @p0 and (@p1 = 0 or iEmpId = @p1)", iTransId, iEmpId);
            Logger.Info("Daily payroll record " + iTransId + " deleted");
        }
    }
}
