using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using System;
using System.Collections.Generic;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The return from leave.
    /// </summary>
    public class LeaveReturnModel
    {
        /// <summary>
        /// Fills in the day the employee was due back, the first day after the leave that is neither a weekly off nor
        /// a public holiday of the employee, and the days late: those from then up to the day before the return that
        /// are neither; returns the ReturnFromLeaveDS.
        /// </summary>
        public object GetLateDays(ReturnFromLeaveDS returnFromLeave)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select iEmpId, dToDate from tPay_LeaveApplication where iTransId = @p0", returnFromLeave.iLeaveApplicationId);
            if (rows.Count == 0)
                throw new ArgumentException("There is no leave application " + returnFromLeave.iLeaveApplicationId);
            int iEmpId = Helper.GetIntValue(rows[0]["iEmpId"]);
            long dDue = FPayDate.GetNextDay(Helper.GetIntValue(rows[0]["dToDate"]), true);
            long dLast = FPayDate.DateToInt(FPayDate.IntToDate(dDue).Value.AddDays(366));
            IEmployeeRepository employees = Factory.GetObject<IEmployeeRepository>("EmployeeRepository");
            List<long> offs = employees.getWeeklyOffs(iEmpId, dDue, dLast, 0, 0, 0);
            offs.AddRange(employees.getPublicHolidays(iEmpId, dDue, dLast, 0, 0, 0));
            while (offs.Contains(dDue) && dDue < dLast)
                dDue = FPayDate.GetNextDay(dDue);
            returnFromLeave.dExpectedReturnDate = dDue;
            returnFromLeave.iLateDays = 0;
            for (long dDate = dDue; dDate < returnFromLeave.dReturnDate; dDate = FPayDate.GetNextDay(dDate, true))
                if (!offs.Contains(dDate))
                    returnFromLeave.iLateDays++;
            return returnFromLeave;
        }
    }
}
