/*
 * Counts attendance per employee code over a date range from the daily payroll tables. It builds
 * the IN list from numbered query parameters, one per code.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    public class DailyPayrollRepository : IDailyPayrollRepository
    {
        public List<AttendanceCount> GetAttendanceCount(int iFromDate, int iToDate, List<string> empCodes)
        {
            List<string> codes = empCodes ?? new List<string>();
            if (codes.Count == 0)
                return new List<AttendanceCount>();
            List<object> values = new List<object> { iFromDate, iToDate };
            values.AddRange(codes);
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select e.sCode, e.sName, count(distinct d.dDate) iDays, isnull(sum(d.fPresent), 0) fPresent, isnull(sum(d.fLeave), 0) fLeave
                  from mPay_Employee e
                  left join tPay_DailyPayroll p on p.iEmpId = e.iMasterId
                  left join tPay_DailyPayroll_Details d on d.iTransId = p.iTransId and d.dDate between @p0 and @p1
                  where e.sCode in (" + string.Join(", ", codes.Select((c, i) => "@p" + (i + 2))) + @")
                  group by e.iMasterId, e.sCode, e.sName order by e.sCode", values.ToArray())
                .Select(r => new AttendanceCount
                {
                    sEmpCode = Helper.GetStringValue(r["sCode"]),
                    sEmpName = Helper.GetStringValue(r["sName"]),
                    iDays = Helper.GetIntValue(r["iDays"]),
                    fPresentDays = Helper.GetDecimalValue(r["fPresent"]),
                    fLeaveDays = Helper.GetDecimalValue(r["fLeave"])
                }).ToList();
        }
    }
}
