/*
 * Builds a time card summary per employee for a pay period or a given date range. For each
 * employee it reads the daily payroll rows, takes weekly offs and public holidays from
 * SwipeCardModel, then walks every day of the range, flagging the day, adding to the counters and
 * hours, and grouping the flags by month. Total and average hours are formatted with
 * SwipeCardModel.HoursText.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    public class SwipeCardRepository : ISwipeCardRepository
    {
        /// <summary>
        /// A day is a weekly off (W), a public holiday (H), on leave (L, or 92 for half a day), present (P) or absent
        /// (A) after the employee's daily payroll details.
        /// </summary>
        public List<SummaryReportModelDS> FindByTimeCardSummaryReportData(List<int> lstEmpIds, int iPayFrequencyPeriod, bool bPartialPayrun, long iFromDate, long iToDate)
        {
            List<int> period = new PayFrequencyModel().GetPayFrequencyDates(iPayFrequencyPeriod);
            // The period's own first and second dates are used unless bPartialPayrun is set or the
            // period has no dates, in which case iFromDate and iToDate apply.
            long dFrom = bPartialPayrun || period.Count == 0 ? iFromDate : period[0], dTo = bPartialPayrun || period.Count == 0 ? iToDate : period[1];
            SwipeCardModel calendar = new SwipeCardModel();
            List<SummaryReportModelDS> summaries = new List<SummaryReportModelDS>();
            // Distinct keeps an employee listed twice from getting two summaries.
            foreach (int iEmpId in lstEmpIds.Distinct())
            {
                List<RowValue> days = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                    @"select d.dDate, d.fWorkedHours, d.fPresent, d.fLeave, (select e.sCode from mPay_Employee e where e.iMasterId = p.iEmpId) sCode,
                      (select e.sName from mPay_Employee e where e.iMasterId = p.iEmpId) sName
                      from tPay_DailyPayroll_Details d inner join tPay_DailyPayroll p on p.iTransId = d.iTransId
                      where p.iEmpId = @p0 and p.iPayFrequencyPeriodId = @p1 and d.dDate between @p2 and @p3 order by d.dDate", iEmpId, iPayFrequencyPeriod, dFrom, dTo);
                // An employee with no daily payroll rows in the range gets no summary at all.
                if (days.Count == 0)
                    continue;
                List<long> weeklyOffs = calendar.WeeklyOffList(iEmpId, dFrom, dTo, 0, 0), holidays = calendar.PublicHolidaysList(iEmpId, dFrom, dTo, 0, 0);
                SummaryReportModelDS summary = new SummaryReportModelDS
                {
                    UserId = iEmpId, sCode = Helper.GetStringValue(days[0]["sCode"]), UserName = Helper.GetStringValue(days[0]["sName"]),
                    MonthList = new List<MonthWiseData>(), DayPunches = new List<api_ActualPunches>()
                };
                double fHours = 0;
                // Every calendar day of the range is visited, also days without a row, which count
                // as absent unless they are weekly offs or holidays; the loop stops if GetNextDay
                // returns 0.
                for (long dDate = dFrom; dDate != 0 && dDate <= dTo; dDate = FPayDate.GetNextDay(dDate))
                {
                    List<RowValue> day = days.Where(d => Helper.GetIntValue(d["dDate"]) == dDate).ToList();
                    float fPresent = day.Sum(d => (float)Helper.GetDecimalValue(d["fPresent"])), fLeave = day.Sum(d => (float)Helper.GetDecimalValue(d["fLeave"]));
                    // The checks run in this order, so a weekly off that is also a holiday is W,
                    // and leave on a holiday is not L. Example: fLeave 0.5 gives 92 whatever
                    // fPresent is, fLeave 1 gives L.
                    int iFlag = weeklyOffs.Contains(dDate) ? 'W' : holidays.Contains(dDate) ? 'H' : fLeave >= 1 ? 'L' : fLeave > 0 ? 92 : fPresent > 0 ? 'P' : 'A';
                    summary.fTotal++;
                    // Absent and leave days count as working days; only W and H days are left out.
                    summary.fWorkingDay += iFlag == 'W' || iFlag == 'H' ? 0 : 1;
                    summary.fHoliday += iFlag == 'W' || iFlag == 'H' ? 1 : 0;
                    summary.fAbsent += iFlag == 'A' ? 1 : 0;
                    summary.fDayPresent += fPresent;
                    summary.fOnLeave += fLeave;
                    // fDayPresent and fOnLeave add fractions, fHalfDay counts days with some but
                    // less than a full day of leave, and fWorkingDayForAvg counts days with any
                    // presence, weekly offs and holidays included.
                    summary.fHalfDay += fLeave > 0 && fLeave < 1 ? 1 : 0;
                    summary.fWorkingDayForAvg += fPresent > 0 ? 1 : 0;
                    fHours += day.Sum(d => (double)Helper.GetDecimalValue(d["fWorkedHours"]));
                    DateTime date = FPayDate.IntToDate(dDate).Value;
                    MonthWiseData month = summary.MonthList.FirstOrDefault(m => m.iYear == date.Year && m.iMonth == date.Month);
                    if (month == null)
                        summary.MonthList.Add(month = new MonthWiseData { iYear = date.Year, iMonth = date.Month, daywisee = new List<DayWiseData>() });
                    month.daywisee.Add(new DayWiseData { dDate = dDate, iFlag = iFlag });
                }
                summary.fTotalHrs = SwipeCardModel.HoursText(fHours);
                // Example: 40 worked hours over 5 days with presence gives HoursText(8); with no
                // such day it gives HoursText(0) instead of dividing by zero.
                summary.fAverageHrs = SwipeCardModel.HoursText(summary.fWorkingDayForAvg == 0 ? 0 : fHours / summary.fWorkingDayForAvg);
                summaries.Add(summary);
            }
            return summaries;
        }
    }
}
