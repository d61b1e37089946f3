using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// The daily payroll inputs (tPay_DailyPayroll) of an employee in a pay period, a detail per day.
    /// </summary>
    public class DailyPayrollDS
    {
        public int iTransId { get; set; }

        public int iEmpId { get; set; }

        public int iPayGroupId { get; set; }

        public int iPayFrequencyPeriodId { get; set; }

        public long dFromDate { get; set; }

        public long dToDate { get; set; }

        public int iEntryType { get; set; }

        public string sOTType { get; set; }

        public List<DailyPayroll_DetailsDS> dailypayrolldetaildList { get; set; }
    }
}
