/*
 * Builds attendance timesheet results and face-identification employee details for the API by
 * combining service calls with SQL text run through the common methods repository.
 * GetEmployeeTimesheet starts from the transaction service's timesheet list. It then changes only
 * that list's first entry, adding raw swipe punches, a summary and the month-wise day data. The
 * summary comes from the swipe card repository or, when that yields nothing, is computed by
 * SwipeCardModel from the service's averages. GetFaceId_EmpDetails looks employees up by code and
 * returns id, name, designation and photo. Both methods rebuild the comma-separated input before
 * placing it into the SQL text.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.UI.Controllers;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Focus.HRMS.DS.Repository;


namespace HrmsApi.Models
{
    /// <summary>
    /// Holds no state of its own; each call obtains its services and repositories through Factory.
    /// </summary>
    public class ReportModel:ResponseModel
    {
        /// <summary>
        /// Returns the list produced by the transaction service for the given employees and
        /// integer-encoded date range. Only element zero is changed, and a null or empty list comes
        /// back as the service gave it.
        /// </summary>
        public List<api_TimeSheetDS> GetEmployeeTimesheet(string csvEmployeeIds, long iFromDate, long iToDate)
        {

            // Passed only on the single-swipe path below and never reassigned, so it is always 0
            // there.
            int ispayCalc = 0;
            string strSQL = string.Empty; string strErrorMsg = string.Empty;
            ICommonMethodsRepository repo = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");
            var res = Factory.GetObject<IApi_TransactionService>("Api_TransactionService").GetEmployeeTimeSheet(csvEmployeeIds, iFromDate, iToDate);
            // Each id is trimmed and converted through Helper.GetLongValue before joining, so only
            // numbers reach the IN clause; for example " 12, 15" becomes "12,15".
            string csvSafeEmployeeIds = string.Join(",", Helper.GetStringValue(csvEmployeeIds).Split(',').Select(id => Helper.GetLongValue(id.Trim())));
            // Reads swipes in the range, matched to employees by code, one row per distinct time,
            // employee and day, ordered by time; the time and the day are returned as integers by
            // the database conversion functions.
            strSQL = string.Format(@"select dbo.fCore_DateTimeToInt(ts.sTime) sTime,emp.iMasterId,dbo.DateToInt(ts.dDate) dDate 
            from tPay_TempSwipedata ts inner join mPay_Employee emp on emp.sCode=ts.sEmpId 
            where (dDate between dbo.IntToDate({0}) and dbo.IntToDate({1})) and emp.iMasterId in({2})
            group by ts.sTime,emp.iMasterId,dbo.DateToInt(ts.dDate) 
            order by dbo.fCore_DateTimeToInt(ts.sTime)", iFromDate, iToDate, csvSafeEmployeeIds);
            List<RowValue> rValue = repo.GetSQLQueryRowsValueList(strSQL, ref strErrorMsg, null);

            SwipeCardModel SwipeModel = new SwipeCardModel();
            List<SummaryReportModel> obj = new List<SummaryReportModel>();


            int iPayFrequencyPeriod = 0;
            bool bPartialPayrun = false;
            ImportModel importmodel = new ImportModel();
            // The pay group is looked up for the logged-in employee as of iToDate, not for the
            // requested employees, and sets the pay frequency period passed to the summary query.
            int payGroup = Factory.GetObject<IDailyPayrollService>("DailyPayrollService").GetPayGroup(Helper.LoginEmpId, iToDate);
            iPayFrequencyPeriod = importmodel.GetPayFrequencyPeriod(iFromDate, iToDate, payGroup);


            List<int> iEmpList = new List<int>();

            {
                int iTimecardEntry = SwipeModel.TimecardEntryType();
                // Day count between the two bounds, used only to recognise a one-day range when
                // the timecard entry type is 0.
                float iDateDiff = FPayDate.DateDiff(iFromDate, iToDate, DateInterval.Day, false);
                List<string> strEmpIds = Helper.GetStringValue(csvEmployeeIds).Split(',').ToList();
                if (strEmpIds.Count > 0)
                {
                    strEmpIds.ForEach(e =>
                    {
                        iEmpList.Add(Helper.GetIntValue(e));
                    });
                }
                List<SummaryReportModelDS> lstSummaryReport = new List<SummaryReportModelDS>();
                ISwipeCardRepository swipeRepo = Factory.GetObject<ISwipeCardRepository>("SwipeCardRepository");
                // Both branches make the same call, so the list stays empty only when the entry
                // type is 0 and the range is not exactly one day. For example, type 0 with a
                // 30-day range leads to the fallback that builds summaries from the service
                // averages.
                if (iTimecardEntry == 0 && iDateDiff == 1)
                {
                    lstSummaryReport = swipeRepo.FindByTimeCardSummaryReportData(iEmpList, iPayFrequencyPeriod, bPartialPayrun, iFromDate, iToDate);
                }
                else if (iTimecardEntry != 0)
                {
                    lstSummaryReport = swipeRepo.FindByTimeCardSummaryReportData(iEmpList, iPayFrequencyPeriod, bPartialPayrun, iFromDate, iToDate);
                }

                List<SummaryReportModel> summaryReportModelDSList = new List<SummaryReportModel>();
                // Copies each repository row field by field into the UI model that the mapping
                // below reads.
                lstSummaryReport.ForEach(p =>
                {
                    SummaryReportModel model = new SummaryReportModel();
                    model.fAverageHrs = p.fAverageHrs;
                    model.sShiftName = p.sShiftName;
                    model.sCalenderName = p.sCalenderName;
                    model.sCode = p.sCode;
                    model.UserName = p.UserName;
                    model.iMissedPunches = p.iMissedPunches;
                    model.fInTime = p.fInTime;
                    model.fLate = p.fLate;
                    model.fInformed = p.fInformed;
                    model.fOnTour = p.fOnTour;
                    model.fOnField = p.fOnField;
                    model.fHalfDay = p.fHalfDay;
                    model.fOnLeave = p.fOnLeave;
                    model.fLOPLeave = p.fLOPLeave;
                    model.fAbsent = p.fAbsent;
                    model.fHoliday = p.fHoliday;
                    model.fKnockOff = p.fKnockOff;
                    model.fWorkingDay = p.fWorkingDay;
                    model.fDayPresent = p.fDayPresent;
                    model.fTotal = p.fTotal;
                    model.fAverageTime = p.fAverageTime;
                    model.fTotalHrs = p.fTotalHrs;
                    model.fWorkingDayForAvg = p.fWorkingDayForAvg;
                    model.MonthList = p.MonthList;
                    model.DayPunches = p.DayPunches;
                    model.UserId = p.UserId;
                    summaryReportModelDSList.Add(model);
                });
                obj = summaryReportModelDSList;
                // All enrichment below writes to res[0] and runs only when the service returned at
                // least one entry with timesheet averages.
                if (res != null && res.Count > 0)
                {
                    if (res[0].lstTimeSheetAvrgs != null && res[0].lstTimeSheetAvrgs.Count > 0)
                    {
                        if (rValue.Count > 0)
                        {
                            foreach (RowValue rowdata in rValue)
                            {
                                // Appends to the existing lstActualPunches, so that list must
                                // already be non-null on res[0]; punches for every requested
                                // employee go onto this one entry.
                                res[0].lstActualPunches.Add(new api_ActualPunches
                                {
                                    iEmpId = Helper.GetIntValue(rowdata["iMasterId"]),
                                    iTime = Helper.GetLongValue(rowdata["sTime"]),
                                    iDate = Helper.GetLongValue(rowdata["dDate"])
                                });
                            }
                        }
                        ComponentsModel componentModel = new ComponentsModel();
                        SettingsView settingsobj = componentModel.GetComponentSettings();
                        // Fallback when the repository gave no summaries: one summary per average
                        // row, chosen by settings. Multi-swipe with FILO uses the old calculation,
                        // multi-swipe without FILO uses the new one, and single-swipe uses the old
                        // one with ispayCalc.
                        if (obj.Count == 0)
                        {
                            res[0].lstTimeSheetAvrgs.ToList().ForEach(SwipeData =>
                            {
                                SummaryReportModel model = new SummaryReportModel();
                                if (settingsobj.bIsMultiSwipe == 1)
                                {
                                    if (settingsobj.bAllowFILO == 1)
                                    {
                                        model = SwipeModel.Old_TimeCardSummaryReport(SwipeData, 0);
                                    }
                                    else
                                    {
                                        model = SwipeModel.New_TimeCardSummaryReport(SwipeData, 0);
                                    }
                                }
                                else
                                {
                                    model = SwipeModel.Old_TimeCardSummaryReport(SwipeData, ispayCalc);
                                }
                                // Set after the calculation so each summary carries the code of
                                // the average row it came from.
                                model.sCode = SwipeData.sCode;
                                obj.Add(model);
                            });
                        }

                        // The break ends the loop after its first pass, so with several employees
                        // res[0] gets only the first summary's totals and months.
                        foreach (SummaryReportModel objs in obj)
                        {
                            api_TimeSheetAvg api_Time = new api_TimeSheetAvg();
                            api_Time.fWorkingDay = objs.fWorkingDay;
                            api_Time.fDayPresent = objs.fDayPresent;
                            api_Time.fAbsent = objs.fAbsent;
                            api_Time.fOnLeave = objs.fOnLeave;
                            api_Time.fPublicHolidays = objs.fPublicHolidays;
                            api_Time.fWeeklyoffs = objs.fWeeklyoffs;
                            api_Time.fTotal = objs.fTotal;
                            api_Time.sAverageTime = objs.fAverageTime;
                            api_Time.sTotalHrs = objs.fTotalHrs;
                            api_Time.fWorkingDayForAvg = objs.fWorkingDayForAvg;
                            api_Time.sAverageHrs = objs.fAverageHrs;
                            res[0].api_TimeSheetAvg = api_Time;
                            if (objs.MonthList.Count() > 0)
                            {
                                foreach (MonthWiseData monthdata in objs.MonthList)
                                {
                                    if (monthdata.daywisee.Count() > 0)
                                    {
                                        foreach (DayWiseData day1 in monthdata.daywisee)
                                        {
                                            // Flags 92 and 93 are rewritten to 84 in place, so the
                                            // change also shows in obj's MonthList objects, which
                                            // are the same ones handed to res[0].
                                            if (day1.iFlag == 92 || day1.iFlag == 93)

                                            {
                                                day1.iFlag = 84;
                                            }

                                        }
                                    }
                                }
                            }
                            // Replaces rather than merges any month data the service put on
                            // res[0].
                            res[0].lstMonthWiseData = objs.MonthList;




                            break;
                        }
                    }
                }
            }
            return res;
        }



        /// <summary>
        /// Returns one entry per employee whose code appears in the comma-separated list, for use
        /// in face identification.
        /// </summary>
        public List<CommonDS> GetFaceId_EmpDetails(string csvEmpIds)
        {
            List<CommonDS> valueNamePair = new List<CommonDS>();
            string strSQL = string.Empty; string strErrorMsg = string.Empty;
            ICommonMethodsRepository repo = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");
            // Each code is trimmed, stripped of surrounding single quotes, has inner quotes
            // doubled and is wrapped in quotes; for example " E01 ,O'Neil" becomes
            // "'E01','O''Neil'", and an empty string becomes "''".
            string csvSafeEmpCodes = string.Join(",", Helper.GetStringValue(csvEmpIds).Split(',').Select(code => "'" + code.Trim().Trim('\'').Replace("'", "''") + "'"));
            strSQL = string.Format(@"select emp.iMasterId,emp.sName,de.sName Designation,emp.iPhoto  
            from vPay_Employee emp inner join mPay_Designation de on emp.iDesignation=de.iMasterId
            where emp.sCode in({0})", csvSafeEmpCodes);
            List<RowValue> rValue = repo.GetSQLQueryRowsValueList(strSQL, ref strErrorMsg, null);
            if (rValue.Count > 0)
            {
                rValue.ForEach(p =>
                {
                    // ID holds the master id, Value the name and Value1 the designation name;
                    // Value2 is the photo bytes as Base64, or null when the column is null.
                    valueNamePair.Add(new CommonDS
                    {
                        ID = Helper.GetStringValue(p["iMasterId"]),
                        Value = Helper.GetStringValue(p["sName"]),
                        Value1 = Helper.GetStringValue(p["Designation"]),
                        Value2= p["iPhoto"] == null ? null : Convert.ToBase64String((byte[])p["iPhoto"])
                    });
                });
            }
            // Empty when no code matches; the query has no ORDER BY, so entries come in whatever
            // order the database returns.
            return valueNamePair;
        }
    }
}
