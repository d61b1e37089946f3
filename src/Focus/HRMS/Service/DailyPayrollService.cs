/*
 * Stores daily payroll entries, reads them back and rolls them up into monthly rows, with every
 * query running against the given company code or, when it is null, the logged-in company.
 * SaveDailyPayroll writes a tPay_DailyPayroll header, one tPay_DailyPayroll_Details row per day
 * and one tPay_DailyPayroll_Inputs row per component value of a day, and LoadDailyPayrollDetails
 * rebuilds that same shape. SaveDailyToMonthlyPayroll sums such records' days per employee and tag
 * set. A day's tags are stored as comma-joined text, so the join on save and the split on load
 * must stay in step.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.UI.Models;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class DailyPayrollService : IDailyPayrollService
    {
        /// <summary>
        /// The tag set is the one of the pay group's latest revision (cPay_PayGroup_Details.iPayTagId).
        /// </summary>
        public List<TagDetailsDS> PagTagDetails(int iPayGroupId)
        {
            // Both tag queries order by iSequence, so when they pick the same tag set, entry i
            // here matches value i from LoadTagDetails.
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select t.iModuleId, t.iERPModuleId from cPay_PayTags_Details t
                  where t.iPayTagId = (select top 1 iPayTagId from cPay_PayGroup_Details where iPayGroupId = @p0 order by dDateofRevision desc)
                  order by t.iSequence", iPayGroupId)
                .Select(r => new TagDetailsDS { iModuleId = Helper.GetIntValue(r["iModuleId"]), iERPModuleId = Helper.GetIntValue(r["iERPModuleId"]) }).ToList();
        }

        /// <summary>
        /// The values are the employee's latest ones on or before dDate (mPay_EmployeeTags), read in the database of
        /// sCompanyCode (null: the logged-in company); the tag set is the one of the pay group's revision in force at
        /// dDate.
        /// </summary>
        public List<string> LoadTagDetails(int iEmpId, long dDate, int iPayGroupId, string sCompanyCode = null)
        {
            // @p0 is the employee, @p1 the date and @p2 the pay group. A module with no employee
            // value on or before dDate yields "0"; with no pay-group revision on or before dDate
            // the tag subquery finds nothing and the list is empty.
            return CommonMethodsRepository.Query(sCompanyCode ?? Helper.LoginCompanyCode,
                @"select (select top 1 v.sValue from mPay_EmployeeTags v where v.iMasterId = @p0 and v.iModuleId = t.iModuleId and v.dDateofRevision <= @p1
                          order by v.dDateofRevision desc) sValue
                  from cPay_PayTags_Details t
                  where t.iPayTagId = (select top 1 iPayTagId from cPay_PayGroup_Details where iPayGroupId = @p2 and dDateofRevision <= @p1
                                       order by dDateofRevision desc)
                  order by t.iSequence", iEmpId, dDate, iPayGroupId)
                .Select(r => r["sValue"] == null ? "0" : Helper.GetStringValue(r["sValue"])).ToList();
        }

        /// <summary>
        /// Reads the headers of one pay group, frequency period and entry type whose range overlaps
        /// dFromDate to dToDate, then fills each with its days and their component inputs; iEmpId
        /// or iTransId of 0 means any.
        /// </summary>
        public List<DailyPayrollDS> LoadDailyPayrollDetails(long dFromDate, long dToDate, int iEmpId, int iDailyPayrollEntryType, int iPayGroupId, int iTransId, string sCompanyCode, int iPayFrequencyPeriodId)
        {
            string sCode = sCompanyCode ?? Helper.LoginCompanyCode;
            // A header is kept when it starts no later than dToDate (@p6) and ends no earlier than
            // dFromDate (@p5): one spanning 10 to 20 is kept for a request of 15 to 25 but not for
            // 21 to 25.
            List<DailyPayrollDS> records = CommonMethodsRepository.Query(sCode,
                @"select * from tPay_DailyPayroll where (@p0 = 0 or iEmpId = @p0) and iPayGroupId = @p1 and iPayFrequencyPeriodId = @p2 and iEntryType = @p3
                  and (@p4 = 0 or iTransId = @p4) and dFromDate <= @p6 and dToDate >= @p5 order by iEmpId, iTransId",
                iEmpId, iPayGroupId, iPayFrequencyPeriodId, iDailyPayrollEntryType, iTransId, dFromDate, dToDate)
                .Select(r => new DailyPayrollDS
                {
                    iTransId = Helper.GetIntValue(r["iTransId"]),
                    iEmpId = Helper.GetIntValue(r["iEmpId"]),
                    iPayGroupId = Helper.GetIntValue(r["iPayGroupId"]),
                    iPayFrequencyPeriodId = Helper.GetIntValue(r["iPayFrequencyPeriodId"]),
                    dFromDate = Helper.GetIntValue(r["dFromDate"]),
                    dToDate = Helper.GetIntValue(r["dToDate"]),
                    iEntryType = Helper.GetIntValue(r["iEntryType"]),
                    sOTType = Helper.GetStringValue(r["sOTType"])
                }).ToList();
            foreach (DailyPayrollDS record in records)
            {
                // Each header costs two queries, all inputs of its days in one read and then the
                // days in date order; each day takes the inputs with its iBodyId, and a day
                // holding the same component twice would make ToDictionary throw.
                List<RowValue> inputs = CommonMethodsRepository.Query(sCode,
                    "select i.* from tPay_DailyPayroll_Inputs i inner join tPay_DailyPayroll_Details d on d.iBodyId = i.iBodyId where d.iTransId = @p0", record.iTransId);
                record.dailypayrolldetaildList = CommonMethodsRepository.Query(sCode, "select * from tPay_DailyPayroll_Details where iTransId = @p0 order by dDate", record.iTransId)
                    .Select(d => new DailyPayroll_DetailsDS
                    {
                        dDate = Helper.GetIntValue(d["dDate"]),
                        iShiftId = Helper.GetIntValue(d["iShiftId"]),
                        fWorkedHours = (double)Helper.GetDecimalValue(d["fWorkedHours"]),
                        fNormalHours = (double)Helper.GetDecimalValue(d["fNormalHours"]),
                        fOTHours = (double)Helper.GetDecimalValue(d["fOTHours"]),
                        fHolidayOTHours = (double)Helper.GetDecimalValue(d["fHolidayOTHours"]),
                        fPresent = (float)Helper.GetDecimalValue(d["fPresent"]),
                        fLeave = (float)Helper.GetDecimalValue(d["fLeave"]),
                        fCompOff = (float)Helper.GetDecimalValue(d["fCompOff"]),
                        iTagList = Helper.GetStringValue(d["sTags"]).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).ToList(),
                        dicInputs = inputs.Where(i => Helper.GetIntValue(i["iBodyId"]) == Helper.GetIntValue(d["iBodyId"]))
                            .ToDictionary(i => Helper.GetIntValue(i["iComponentId"]), i => Helper.GetDecimalValue(i["fValue"]))
                    }).ToList();
            }
            return records;
        }

        /// <summary>
        /// For each employee in request.dailypayrollDSList, replaces their tPay_MonthlyPayroll rows
        /// and inputs for iPayFrequencyPeriodId with sums of their days between dFromDate and
        /// dToDate inclusive, one row per tag set.
        /// </summary>
        public IResponseMessage SaveDailyToMonthlyPayroll(DailyPayrollRequestMessage request, long dFromDate, long dToDate, int iPayFrequencyPeriodId, int iPayGroupId,
            string sCompanyCode, IProgressManager progressManager, string sBackupPayrollBatchCode)
        {
            string sCode = sCompanyCode ?? Helper.LoginCompanyCode;
            List<IGrouping<int, DailyPayrollDS>> employees = request.dailypayrollDSList.GroupBy(r => r.iEmpId).ToList();
            for (int e = 0; e < employees.Count; e++)
            {
                // The employee's existing monthly rows for the period go first, even when none of
                // their days falls in range, in which case they end with none.
                CommonMethodsRepository.Query(sCode, @"delete from tPay_MonthlyPayroll_Inputs where iEmpId = @p0 and iPayFrequencyPeriodId = @p1;
                    delete from tPay_MonthlyPayroll where iEmpId = @p0 and iPayFrequencyPeriodId = @p1", employees[e].Key, iPayFrequencyPeriodId);
                // Days are grouped by tags joined in list order, so "1,2" and "2,1" are different
                // groups and a null list joins to ""; days tagged 1,2, 1,2 and 3 give two monthly
                // rows, the first summing two days.
                foreach (IGrouping<string, DailyPayroll_DetailsDS> days in employees[e].SelectMany(r => r.dailypayrolldetaildList)
                    .Where(d => d.dDate >= dFromDate && d.dDate <= dToDate).GroupBy(d => string.Join(",", d.iTagList ?? new List<string>())))
                {
                    CommonMethodsRepository.Query(sCode,
                        @"insert into tPay_MonthlyPayroll (iEmpId, iPayFrequencyPeriodId, sTags, iPayGroupId, fWorkedHours, fNormalHours, fOTHours, fHolidayOTHours,
                          fPresentDays, fLeaveDays, fCompOff, sBatchCode) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11)",
                        employees[e].Key, iPayFrequencyPeriodId, days.Key, iPayGroupId, days.Sum(d => d.fWorkedHours), days.Sum(d => d.fNormalHours), days.Sum(d => d.fOTHours),
                        days.Sum(d => d.fHolidayOTHours), days.Sum(d => d.fPresent), days.Sum(d => d.fLeave), days.Sum(d => d.fCompOff), sBackupPayrollBatchCode);
                    // Values are summed per component id across the group's days: 5 and 7 for
                    // component 4 on two days give one input of 12.
                    foreach (IGrouping<int, KeyValuePair<int, decimal>> input in days.SelectMany(d => d.dicInputs ?? new Dictionary<int, decimal>()).GroupBy(i => i.Key))
                        CommonMethodsRepository.Query(sCode, "insert into tPay_MonthlyPayroll_Inputs (iEmpId, iPayFrequencyPeriodId, sTags, iComponentId, fValue) values (@p0, @p1, @p2, @p3, @p4)",
                            employees[e].Key, iPayFrequencyPeriodId, days.Key, input.Key, input.Sum(i => i.Value));
                }
                // Progress is reported after each employee as done and total, e.g. 3 of 10.
                if (progressManager != null)
                    progressManager.ReportProgress(e + 1, employees.Count);
            }
            return new DailyPayrollResponseMessage { Acknowledge = AcknowledgeType.Success };
        }

        /// <summary>
        /// Writes the header, then each day, then that day's inputs; each insert returns its new
        /// identity through scope_identity, which the next level needs as its key, and the new
        /// iTransId is also written back into record.
        /// </summary>
        public int SaveDailyPayroll(DailyPayrollDS record, string sCompanyCode)
        {
            string sCode = sCompanyCode ?? Helper.LoginCompanyCode;
            record.iTransId = Helper.GetIntValue(CommonMethodsRepository.Query(sCode,
                @"insert into tPay_DailyPayroll (iEmpId, iPayGroupId, iPayFrequencyPeriodId, dFromDate, dToDate, iEntryType, sOTType)
                  values (@p0, @p1, @p2, @p3, @p4, @p5, @p6); select scope_identity() as iTransId",
                record.iEmpId, record.iPayGroupId, record.iPayFrequencyPeriodId, record.dFromDate, record.dToDate, record.iEntryType, record.sOTType)[0]["iTransId"]);
            // The day list must not be null, since foreach would then throw after the header is
            // already saved.
            foreach (DailyPayroll_DetailsDS day in record.dailypayrolldetaildList)
            {
                // A null tag list is stored as an empty string, which LoadDailyPayrollDetails
                // splits back into an empty list.
                int iBodyId = Helper.GetIntValue(CommonMethodsRepository.Query(sCode,
                    @"insert into tPay_DailyPayroll_Details (iTransId, dDate, iShiftId, fWorkedHours, fNormalHours, fOTHours, fHolidayOTHours, fPresent, fLeave, fCompOff, sTags)
                      values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10); select scope_identity() as iBodyId",
                    record.iTransId, day.dDate, day.iShiftId, day.fWorkedHours, day.fNormalHours, day.fOTHours, day.fHolidayOTHours, day.fPresent, day.fLeave, day.fCompOff,
                    string.Join(",", day.iTagList ?? new List<string>()))[0]["iBodyId"]);
                foreach (KeyValuePair<int, decimal> input in day.dicInputs ?? new Dictionary<int, decimal>())
                    CommonMethodsRepository.Query(sCode, "insert into tPay_DailyPayroll_Inputs (iBodyId, iComponentId, fValue) values (@p0, @p1, @p2)", iBodyId, input.Key, input.Value);
            }
            return record.iTransId;
        }

        /// <summary>
        /// The pay group is looked up by employee id through ImportModel.
        /// </summary>
        public int GetPayGroup(int iEmpId, long iDate)
        {
            return new ImportModel().GetPayGroupIdUsingEmpId(iEmpId);
        }
    }
}
