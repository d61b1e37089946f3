/*
 * Turns shift assignments into per-day rows and saves them, loads employee rows for an assignment
 * period, and reads a few pay and global settings. GetEmployeeListSave stamps a new document
 * number on the assignment, expands it with ShftWeeklytoDaily when iType is 1, then saves it
 * through the shift assignment service. The expansion walks each employee's date range one day at
 * a time, picks that weekday's shift id from the weekly row, and calls GetDateout for the in and
 * out dates of the day's row. GetDates_Daily labels the same range of days, so its header count
 * lines up with the rows per employee.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Service;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Time = Focus.Common.DataStructs.Time;
namespace HrmsApi.Models
{
    public class ShiftAssignment_Details
    {
        /// <summary>
        /// The values follow System.DayOfWeek numbering, Sunday being 0 and Saturday 6.
        /// </summary>
        public enum WeekDays
        {
            Sunday = 0,
            Monday = 1,
            Tuesday = 2,
            Wednesday = 3,
            Thursday = 4,
            Friday = 5,
            Saturday = 6,
        }
        public int iShiftId { get; set; }
        public int iEmpId { get; set; }

        public ShiftAssignment_Details()
        {

        }
        /// <summary>
        /// Stamps a document number, expands weekly rows into daily rows when iType is 1, and saves
        /// the whole assignment in one request; it returns true whenever Save returns, and any
        /// exception from the services reaches the caller.
        /// </summary>
        public static bool GetEmployeeListSave(ShiftAssignmentDS ShftAssgmntDS)
        {
            IShiftAssignmentService oShiftAssignmentService = Factory.GetObject<IShiftAssignmentService>("ShiftAssignmentService");
            // The number is set on the object before expansion so the same sDocNo goes to Save
            // along with the daily rows that the expansion adds.
            string sDocNo = GetDocumentNo(ShiftAssignmentService.DocumentNoFieldId);
            ShftAssgmntDS.sDocNo = sDocNo;
            // Only type 1 is expanded; any other type is saved with whatever daily rows the caller
            // already put in the object.
            if (ShftAssgmntDS.iType == 1)
            {
                ShftAssgmntDS = ShftWeeklytoDaily(ShftAssgmntDS);
            }

            oShiftAssignmentService.Save(new Focus.HRMS.DS.Messages.ShiftAssignmentRequestMessage() { shiftassignmentDS = ShftAssgmntDS });

            return true;
        }
        /// <summary>
        /// Reads shiftweeklyassignmentdetailsDSList and appends to
        /// shiftdailyassignmentdetailsDSList on the same object, which it also returns; rows
        /// already in the daily list are kept, and that list must already exist for Add to work.
        /// </summary>
        public static ShiftAssignmentDS ShftWeeklytoDaily(ShiftAssignmentDS ShftAssgmntDS)
        {
            List<long> Dates = new List<long>();
            // dfrom is declared outside the employee loop and set back to dFromDate for each
            // employee, so every employee's rows start on dFromDate.
            long dfrom = ShftAssgmntDS.dFromDate;
            for (int j = 0; j < ShftAssgmntDS.shiftweeklyassignmentdetailsDSList.Count; j++)
            {
                dfrom = ShftAssgmntDS.dFromDate;
                // DateDiff counts both ends: for a range of the 1st to the 7th it gives 7, so the
                // loop covers the 1st through the 7th.
                float iDays = FPayDate.DateDiff(ShftAssgmntDS.dFromDate, ShftAssgmntDS.dToDate, DateInterval.Day);
                // Each employee gets one row per day in the range. For example, three employees
                // over a 14-day range add 42 daily rows.
                for (int i = 0; i < iDays; i++)
                {
                    // The current date is kept in dWorkday because the row uses it and GetNextDay
                    // advances from it at the end of the pass.
                    long dWorkday = dfrom;
                    // The nullable result is read with .Value, so a date that IntToDate cannot
                    // convert throws InvalidOperationException here.
                    DayOfWeek Weekday = FPayDate.IntToDate(dfrom).Value.DayOfWeek;
                    // The seven checks exclude one another, so each day adds exactly one row:
                    // iWeekDay1 supplies Sunday's shift, iWeekDay2 Monday's, and so on up to
                    // iWeekDay7 for Saturday.
                    if (Weekday == DayOfWeek.Sunday)
                    {
                        // GetDateout returns the in date first and the out date second. A weekday
                        // whose shift id is 0 still adds a row, with both dates equal to the day.
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay1, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay1,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Monday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay2, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay2,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Tuesday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay3, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay3,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Wednesday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay4, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay4,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Thursday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay5, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay5,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Friday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay6, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay6,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Saturday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay7, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay7,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    // Advancing from dWorkday rather than from the loop index keeps month and year
                    // rollovers inside FPayDate.
                    dfrom = FPayDate.GetNextDay(dWorkday);
                }
            }

            return ShftAssgmntDS;
        }
        /// <summary>
        /// Same body as ShftWeeklytoDaily, including the date cursor set back for each employee and
        /// the end date counted. Changes to one usually need to be made in the other as well.
        /// </summary>
        public static ShiftAssignmentDS ShftDaily(ShiftAssignmentDS ShftAssgmntDS)
        {
            List<long> Dates = new List<long>();
            // As in the weekly expansion, the cursor is set back to dFromDate at the start of each
            // employee.
            long dfrom = ShftAssgmntDS.dFromDate;
            for (int j = 0; j < ShftAssgmntDS.shiftweeklyassignmentdetailsDSList.Count; j++)
            {
                dfrom = ShftAssgmntDS.dFromDate;
                float iDays = FPayDate.DateDiff(ShftAssgmntDS.dFromDate, ShftAssgmntDS.dToDate, DateInterval.Day);
                for (int i = 0; i < iDays; i++)
                {
                    long dWorkday = dfrom;
                    DayOfWeek Weekday = FPayDate.IntToDate(dfrom).Value.DayOfWeek;
                    if (Weekday == DayOfWeek.Sunday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay1, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay1,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Monday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay2, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay2,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Tuesday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay3, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay3,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Wednesday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay4, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay4,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Thursday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay5, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay5,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Friday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay6, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay6,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    if (Weekday == DayOfWeek.Saturday)
                    {
                        Dates = GetDateout(ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId, ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay7, dWorkday);
                        ShftAssgmntDS.shiftdailyassignmentdetailsDSList.Add(new ShiftDailyAssignment_DetailsDS()
                        {
                            iBodyId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iBodyId,
                            iShiftAssignmentId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iShiftAssignmentId,
                            iEmpId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iEmpId,
                            iShiftId = ShftAssgmntDS.shiftweeklyassignmentdetailsDSList[j].iWeekDay7,
                            dDateIn = Dates[0],
                            dDateOut = Dates[1]
                        });
                    }
                    // The next pass starts on the day after the one just written, whatever shift
                    // was picked for it.
                    dfrom = FPayDate.GetNextDay(dWorkday);
                }
            }

            return ShftAssgmntDS;
        }
        /// <summary>
        /// Returns a two-item list: the in date, which is always dDate, and the out date, which is
        /// either dDate or the next day. For example, a shift from 22:00 to 06:00 on the 10th gives
        /// [10th, 11th], and one from 09:00 to 18:00 gives [10th, 10th].
        /// </summary>
        public static List<long> GetDateout(int iEmpId, int shiftId, long dDate)
        {
            long dworkday = dDate;
            long dwork = dDate;
            List<long> dDates = new List<long>();
            // The service is obtained on every call, even when shiftId is not positive and no
            // lookup follows.
            IShiftMastersService oShiftService = Factory.GetObject<IShiftMastersService>("ShiftMastersService");
            // A zero or negative shift id skips the lookup, so both dates stay equal to dDate.
            if (shiftId > 0)
            {
                // The subtraction below treats item 0 as the shift's start time and item 1 as its
                // end time.
                var shiftget = oShiftService.GetShiftTimeDetails(shiftId);
                int Hours = ((Time)new FPayTime(shiftget[0])).Hours;
                // Only whole hours are compared. 22:00 to 06:00 gives 6 - 22 = -16 and moves to
                // the next day. 22:30 to 22:10 gives 0 and stays on the same day, because the
                // minutes are ignored.
                int diff = ((Time)new FPayTime(shiftget[1])).Hours - Hours;
                if (diff < 0)
                {
                    dworkday = FPayDate.GetNextDay(dworkday);
                }

            }
            // The order matters: callers read item 0 as dDateIn and item 1 as dDateOut.
            dDates.Add(dwork);
            dDates.Add(dworkday);
            return dDates;
        }
        /// <summary>
        /// Requests the next document number for the shift assignment document type and the given
        /// field id from the general service.
        /// </summary>
        public static string GetDocumentNo(int FieldId)
        {
            // The document type of the shift assignments is fixed on every call; only the field id changes.
            return Factory.GetObject<IGeneralService>("GeneralService").GetDocumentNo(ShiftAssignmentService.DocumentNoTypeId, FieldId);
        }
        /// <summary>
        /// Builds a new ShiftAssignmentDS for the period. iType 0 fills
        /// shiftassignmentdetailsDSList from LoadAllEmployees, and iType 1 fills
        /// shiftweeklyassignmentdetailsDSList from LoadAllEmployeesWeekly. Any other value returns
        /// the object as its constructor left it.
        /// </summary>
        public static ShiftAssignmentDS GetEmployeeandShiftList(long fromdte, long todate,int iType)
        {
            IShiftAssignmentService oShiftAssignmentService = Factory.GetObject<IShiftAssignmentService>("ShiftAssignmentService");

            ShiftAssignmentDS shiftassignmentDS = new ShiftAssignmentDS();

            if (iType == 0)
            {
                shiftassignmentDS.shiftassignmentdetailsDSList = oShiftAssignmentService.LoadAllEmployees(fromdte, todate, 0, null, "", "0");
                // Each loaded row is wrapped in a view so its strEmpId text can be read back while
                // setting the name below.
                ShiftAssignmentView sh = new ShiftAssignmentView();
                shiftassignmentDS.shiftassignmentdetailsDSList.ForEach(p =>
                {
                    sh.shiftassignmentdetails.Add(new ShiftAssignment_DetailsView()
                    {
                        shiftAssignment_DetailsDS = p,
                    });
                });
                shiftassignmentDS.shiftassignmentdetailsDSList.ForEach(p =>
                {
                    // Each row was wrapped above, so at least one view matches its iEmpId; when
                    // several rows share an employee, the first view's text is used.
                    List<string> eid = sh.shiftassignmentdetails.Where(q => q.iEmpId == p.iEmpId).Select(q => q.strEmpId).ToList();
                    // The name is the text before the first '|' in strEmpId. Text with no '|' is
                    // used whole.
                    p.sEmpName = eid[0].ToString().Split(new char[] { '|' })[0];
                });
            }
            if (iType == 1)
            {
                // The loaded weekly rows are returned as they come; only the view list below is
                // built from them.
                shiftassignmentDS.shiftweeklyassignmentdetailsDSList = oShiftAssignmentService.LoadAllEmployeesWeekly(fromdte, todate, 0, null, null);
                ShiftAssignmentView sh = new ShiftAssignmentView();
                shiftassignmentDS.shiftweeklyassignmentdetailsDSList.ForEach(p =>
                {
                    sh.shiftweeklyassignmentlist.Add(new ShiftWeeklyAssignment_DetailsView()
                    {
                        shiftWeeklyAssignment_DetailsDS = p,
                    });
                });
                shiftassignmentDS.shiftweeklyassignmentdetailsDSList.ForEach(p =>
                {
                    sh.shiftweeklyassignmentlist.Where(q => q.iEmpId == p.iEmpId).ToList();
                });
            }

            return shiftassignmentDS;
        }
        /// <summary>
        /// Builds column headers such as "5/3(Tue)" (day/month, no zero padding) using the same
        /// day count as the expansion, so the header count matches the number of days per
        /// employee.
        /// </summary>
        public static List<string> GetDates_Daily(ShiftAssignmentDS ShftAssgmntDS)
        {
            // Produces one label per day of the range, in date order, with each label naming the
            // day, month and weekday.
            float iDays = 0;
            long dWorkday = ShftAssgmntDS.dFromDate;
            List<string> Datevalues = new List<string>();
            // The array is indexed by the DayOfWeek value, which works because Sunday is 0 in
            // both.
            string[] weekday = new string[] { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };

            iDays = FPayDate.DateDiff(ShftAssgmntDS.dFromDate, ShftAssgmntDS.dToDate, DateInterval.Day);
            // Counting from 1 through iDays inclusive gives the same number of labels as the
            // expansion's 0-based loop.
            for (int i = 1; i <= iDays; i++)
            {
                DateTime? Weekday = FPayDate.IntToDate(dWorkday);

                string Datevalue = Weekday.Value.Day + "/" + Weekday.Value.Month + "(" + weekday[(int)Weekday.Value.DayOfWeek] + ")";
                // The cursor moves to the next day only after the label for the current day is
                // built, so the first label is dFromDate.
                dWorkday = FPayDate.GetNextDay(dWorkday);
                Datevalues.Add(Datevalue);
            }
            return Datevalues;
        }
        /// <summary>
        /// Reads the entry named "iShiftAssignmentEntryType" from the pay settings and returns it
        /// as an int. It returns 0 when the list is empty or the value is empty. First throws when
        /// the list is non-empty but has no such entry, and Convert.ToInt32 throws on non-numeric
        /// text.
        /// </summary>
        public static int GetShiftAssignmentEntryType()
        {
            int iShiftAssignmentEntryType = 0;
            string CategoryValue = string.Empty;
            GeneralResponseMessage oGeneralResponseMessage = (GeneralResponseMessage)Factory.GetObject<IGeneralService>("GeneralService").GetPaySettings(new GeneralRequestMessage());
            SeetingsResponseMessage objSeetingsResponseMessage = (SeetingsResponseMessage)Helper.GetGlobalPreferencesSettings();
            // The general service's objReturn is cast to a list of name and value pairs; a
            // different type there throws InvalidCastException.
            List<ValueNamePair> paySettingsDS = (List<ValueNamePair>)oGeneralResponseMessage.objReturn;
            if (paySettingsDS.Count > 0)
            {
                CategoryValue = Helper.GetStringValue(paySettingsDS.Where(p => p.Name == "iShiftAssignmentEntryType").First().Value);
            }
            if (!string.IsNullOrEmpty(CategoryValue))
            {
                iShiftAssignmentEntryType = Convert.ToInt32(CategoryValue);
            }
            return iShiftAssignmentEntryType;
        }
        /// <summary>
        /// Returns bIsMultiSwipe from the global preference settings as stored, with no conversion.
        /// </summary>
        public static int GetIsMultipleSwipe()
        {
            int iIsMultipleSwipe;
            SeetingsResponseMessage oSeetingsResponseMessage = new SeetingsResponseMessage();
            oSeetingsResponseMessage = (SeetingsResponseMessage)Helper.GetGlobalPreferencesSettings();
            iIsMultipleSwipe = oSeetingsResponseMessage.settingsDS.bIsMultiSwipe;
            return iIsMultipleSwipe;
        }

        /// <summary>
        /// Returns the value of the first preference detail row whose category id is 18 and field
        /// id is 2, converted by Helper.GetIntValue.
        /// </summary>
        public static int GetTagWisePublicHolidays()
        {
            int iValue;
            SeetingsResponseMessage oSeetingsResponseMessage = new SeetingsResponseMessage();
            oSeetingsResponseMessage = (SeetingsResponseMessage)Helper.GetGlobalPreferencesSettings();
            // Indexing [0] on the filtered list throws ArgumentOutOfRangeException when no row has
            // that category and field pair.
            iValue = Helper.GetIntValue(oSeetingsResponseMessage.preferenceValue_DetailsDSList.
                Where(x => x.iCategoryId == 18 && x.iFieldId == 2).ToList()[0].iValue);
            return iValue;
        }
    }
}
