/*
 * Runs SQL supplied by the caller and maps each row by fixed column names, so every query must
 * alias its columns to match (iComponentId, sName, Id, PeriodName and so on). Most values are kept
 * as strings; only the pay-period dates are read as longs.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    public class LeaveApplicationRepository : ILeaveApplicationRepository
    {
        public List<ValueNamePair> GetLeaveGroupDetails(string sQuery)
        {
            // Value1 to Value4 carry, in order, the weekly-off and public-holiday exclusion flags,
            // the pay group and the joining date, all as strings.
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, sQuery).Select(p => new ValueNamePair
            {
                Id = Helper.GetStringValue(p["iComponentId"]),
                Value = Helper.GetStringValue(p["iLeaveDetailsId"]),
                Value1 = Helper.GetStringValue(p["iExcludeWeeklyOffs"]),
                Value2 = Helper.GetStringValue(p["iExcludePublicHolidays"]),
                Value3 = Helper.GetStringValue(p["iPayGroup"]),
                Value4 = Helper.GetStringValue(p["dDateofJoining"])
            }).ToList();
        }

        public List<ValueNamePair> GetLeaveComponents(string sQuery)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, sQuery).Select(p => new ValueNamePair
            {
                Id = Helper.GetStringValue(p["iComponentId"]),
                Value = Helper.GetStringValue(p["sName"])
            }).ToList();
        }

        public List<Tuple<string, string, string>> GetEmployeeData(string sQuery)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, sQuery).Select(p => Tuple.Create(
                Helper.GetStringValue(p["Id"]), Helper.GetStringValue(p["Name"]), Helper.GetStringValue(p["LastWorkingDate"]))).ToList();
        }

        /// <summary>
        /// Unlike the other methods, this one runs against Helper.LoginCompanyCode instead of
        /// Helper.GetCompanyCode.
        /// </summary>
        public List<Tuple<string, string, long, long>> GetPayFrequencyPeriods(string sQuery)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode, sQuery)
                .Select(r => Tuple.Create(Helper.GetStringValue(r["PayFrequencyPeriodId"]), Helper.GetStringValue(r["PeriodName"]),
                    Helper.GetLongValue(r["FromDate"]), Helper.GetLongValue(r["ToDate"]))).ToList();
        }
    }
}
