using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class LeaveApplicationService : ILeaveApplicationService
    {
        public List<LeaveApplicationDS> LeaveApplicationDetailsForDailyMultipleDays(int iEmpId, long dFromDate, long dToDate)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select dFromDate, dToDate, fDuration, iHalfDay from tPay_LeaveApplication
                  where iEmpId = @p0 and dFromDate <= @p2 and dToDate >= @p1 order by dFromDate", iEmpId, dFromDate, dToDate)
                .Select(r => new LeaveApplicationDS
                {
                    dFromDate = Helper.GetIntValue(r["dFromDate"]),
                    dToDate = Helper.GetIntValue(r["dToDate"]),
                    fDuration = r["fDuration"] == null ? 0 : Convert.ToSingle(r["fDuration"], CultureInfo.InvariantCulture),
                    iHalfDay = Helper.GetIntValue(r["iHalfDay"])
                }).ToList();
        }

        public List<LeaveApplicationDS> NewLeaveApplicationDetails(List<int> lstEmpIds, long dFromDate, long dToDate)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select iEmpId, dFromDate, dToDate, fDuration, iHalfDay from tPay_LeaveApplication
                  where dFromDate <= @p1 and dToDate >= @p0 order by iEmpId, dFromDate", dFromDate, dToDate)
                .Where(r => lstEmpIds.Contains(Helper.GetIntValue(r["iEmpId"])))
                .Select(r => new LeaveApplicationDS
                {
                    iEmpId = Helper.GetIntValue(r["iEmpId"]),
                    dFromDate = Helper.GetIntValue(r["dFromDate"]),
                    dToDate = Helper.GetIntValue(r["dToDate"]),
                    fDuration = (float)Helper.GetDecimalValue(r["fDuration"]),
                    iHalfDay = Helper.GetIntValue(r["iHalfDay"])
                }).ToList();
        }
    }
}
