using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The swipe cards as the timesheet reports read them.
    /// </summary>
    public interface ISwipeCardRepository
    {
        /// <summary>
        /// The timesheet summary of each employee with daily payroll records (tPay_DailyPayroll) in the pay period,
        /// over the period's days, or over iFromDate to iToDate for a partial pay run.
        /// </summary>
        List<SummaryReportModelDS> FindByTimeCardSummaryReportData(List<int> lstEmpIds, int iPayFrequencyPeriod, bool bPartialPayrun, long iFromDate, long iToDate);
    }
}
