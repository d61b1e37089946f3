/*
 * Builds, for a set of employees, the lists of their daily shift assignments between two dates
 * from tPay_ShiftDailyAssignment_Details, optionally with each shift's length taken from
 * ShiftMastersService.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    public class ShiftDailyAssignment_DetailsRepository : IShiftDailyAssignment_DetailsRepository
    {
        public Dictionary<int, List<Tuple<long, long, int, long>>> GetMultipleEmployeesShiftAssignList(List<int> lstEmpIds, long dFromDate, long dToDate, int iAutomaticDurationFlag)
        {
            ShiftMastersService shifts = new ShiftMastersService();
            // Rows in the date range are filtered to lstEmpIds in memory, so employees without
            // rows get no key. Each tuple holds date in, date out (date in when empty), shift id,
            // and the shift's length in minutes only when iAutomaticDurationFlag is 1, else 0.
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select iEmpId, dDateIn, isnull(dDateOut, dDateIn) dDateOut, iShiftId from tPay_ShiftDailyAssignment_Details
                  where dDateIn between @p0 and @p1 order by dDateIn, iBodyId", dFromDate, dToDate)
                .Where(r => lstEmpIds.Contains(Helper.GetIntValue(r["iEmpId"])))
                .GroupBy(r => Helper.GetIntValue(r["iEmpId"]))
                .ToDictionary(g => g.Key, g => g.Select(r => Tuple.Create((long)Helper.GetIntValue(r["dDateIn"]), (long)Helper.GetIntValue(r["dDateOut"]),
                    Helper.GetIntValue(r["iShiftId"]), iAutomaticDurationFlag == 1 ? (long)shifts.GetShiftLength(Helper.GetIntValue(r["iShiftId"])).TotalMinutes : 0L)).ToList());
        }
    }
}
