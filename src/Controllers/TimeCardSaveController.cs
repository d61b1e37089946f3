/*
 * Takes a batch of imported swipe-card records sent by HTTP POST, turns them into swipe-card
 * documents, saves them, and returns a running count of what was saved. It first stamps each
 * record with its employee's pay group and pay frequency period. It then reads the timecard entry
 * type, which decides how records are gathered into SwipeCardView cards: one per employee per day
 * (0), one per employee per pay group (1), one per pay group per day (2), or one per pay group and
 * period pair (3). In every building branch, a rowIndex shared across the loops points at the card
 * just added, and validation text is written back onto the caller's records. A second pass groups
 * the built cards by pay code and, following each card's swipe type, deletes and resaves, merges
 * into a stored card, or saves new cards.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Service;
using Focus.HRMS.UI.Controllers;
using Focus.HRMS.UI.Models;
using Focus.Security;
using HrmsApi.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using Focus.HRMS.Infrastructure;

namespace HrmsApi.Controllers
{
    /// <summary>
    /// The class holds no fields, so all state used while saving lives in locals of a single call
    /// to the action below.
    /// </summary>
    public class TimeCardSaveController : BaseController
    {
        /// <summary>
        /// Returns count. It grows by one for each card saved in the delete-and-save and new-card
        /// paths, by one for each imported row in the merge paths, and by one for each batch detail
        /// update in the swipe type 2 path. An entry type outside 0 to 3 builds no cards, so the
        /// save pass finds nothing and 0 is returned.
        /// </summary>
        [HttpPost]
        public int TimeCardSave( List<ImportController.ImportSwipeCard>importswipecardList)
        {
            // The helper's result is cast to SeetingsResponseMessage, so the empty instance made
            // here is replaced at once by the next line.
            SeetingsResponseMessage res = new SeetingsResponseMessage();
            res = (SeetingsResponseMessage)Focus.HRMS.DS.Helper.GetGlobalPreferencesSettings();
            // Stays 0 when no preferences come back; its only reader is GetShiftIdList in the
            // entry type 1 branch.
            int isPunchIgnoreUpdate = 0;
            if (res.preferenceValue_DetailsDSList.Count > 0)
            {
                // Takes the first preference whose category id is 24 and field id is 8. Once the
                // list is non-empty, such an entry must exist, because indexing [0] on an empty
                // result throws.
                isPunchIgnoreUpdate = Helper.GetIntValue(res.preferenceValue_DetailsDSList.Where(x => x.iCategoryId == 24 && x.iFieldId == 8).ToList()[0].iValue);
            }
            // The return value, raised in the save pass at the points described on the method.
            int count = 0;
            // Services are resolved by name from the factory once and reused by every branch
            // below.
            var generalService = Factory.GetObject<IGeneralService>("GeneralService");
            var dailypayService = Focus.HRMS.Infrastructure.Factory.GetObject<IDailyPayrollService>("DailyPayrollService");
            
            var leaveApplicationService = Factory.GetObject<ILeaveApplicationService>("LeaveApplicationService");
            var swipecardservice = Factory.GetObject<ISwipeCardService>("SwipeCardService");

            // This entry and the matching one after the entry-type read bracket that call in the
            // log under the TimeCardSave name.
            Logger.Error("before timecardentry type", "TimeCardSave");
            var import = new ImportModel();
            SwipeCardModel swipecardmodel = new SwipeCardModel();

            // The entry type picks the building branch and is also copied onto each card as
            // iSwipeType, which later picks the save path.
            int iEntryType = swipecardmodel.TimecardEntryType();


            List<SwipeCardView> TempswipecardView = new List<SwipeCardView>();
            Logger.Error("after timecardentry type", "TimeCardSave");
            // Mutates the caller's records: each record gets its employee's pay group and the pay
            // frequency period found for its own date-in to date-out span. Only entry type 3
            // groups by this stored period; the other branches look the period up again over the
            // whole import range.
            importswipecardList.ForEach(p =>
            {
                p.PayCode = import.GetPayGroupIdUsingEmpId(p.iEmpId);
                p.iPayFrequencyId = import.GetPayFrequencyPeriod(p.iDateIn, p.iDateOut, p.PayCode);
            });
            var PayFrequencyPeriod = 0;
            var dPayCode = 0;
            // Keeps the first record of each distinct employee id, in order of first appearance.
            // Example: records for employees 5, 7, 5 give two entries, the first record of 5 and
            // the record of 7. Their PayCode is read later as the employee's pay group.
            var EmployeeList = importswipecardList.Select(i => i.iEmpId).GroupBy(i => i).Select(g => importswipecardList.First(p => p.iEmpId == g.Key)).ToList();
            var rowIndex = 0;

            long dDate = 0;
            // The import range runs from the earliest date-in to the latest date-out over all
            // records. Each branch restarts from it before clipping to a period.
            var minDate = (from p in importswipecardList select p.iDateIn).Min();
            var maxDate = (from p in importswipecardList select p.iDateOut).Max();
            var min_date = Convert.ToInt32(minDate);
            var max_date = Convert.ToInt32(maxDate);
            dDate = min_date;
            if (iEntryType == 0)
            {
                var k = 0;
                var isValidate = true;
                var exceptionMessage = string.Empty;
                // One document number is fetched for the whole call, and each card gets it plus k,
                // which counts cards over all employees. Example: a fetched value of 100 gives
                // 100, 101 and 102 to the first three cards.
                string docNumber = generalService.GetDocumentNo(0, SwipeCardModel.DocumentNoFieldId);
                TempswipecardView = new List<SwipeCardView>();
                for (int i = 0; i < EmployeeList.Count; i++)
                {

                    // An employee id of 0 gets no cards.
                    if (EmployeeList[i].iEmpId != 0)
                    {

                        // The range is reset for each employee because the previous employee's
                        // clipping changed min_date and max_date.
                        min_date = Convert.ToInt32(minDate);
                        max_date = Convert.ToInt32(maxDate);
                        // A period of 0 means none was found for the pay group. The cards are
                        // still built, but each record on them is then flagged below.
                        PayFrequencyPeriod = import.GetPayFrequencyPeriod(min_date, max_date, EmployeeList[i].PayCode);
                        var list = new PayFrequencyModel().GetPayFrequencyDates(PayFrequencyPeriod);
                        int frmdate = 0, todate = 0;
                        // An empty date list leaves the import range unclipped.
                        if (list.Count > 0)
                        {
                            frmdate = list[0];
                            todate = list[1];
                            // The import's range is clipped to the employee's pay frequency period.
                            // Example: import 1 to 40 and a period of 1 to 31 give 1 to 31.
                            if (min_date < frmdate)
                                min_date = frmdate;
                            if (max_date > todate)
                                max_date = todate;
                        }
                        // noofdays bounds the day loop, which starts at min_date and moves one day
                        // per pass through GetNextDay.
                        var noofdays = FPayDate.DateDiff(min_date, max_date, DateInterval.Day);

                        var tagdetailslist = dailypayService.PagTagDetails(EmployeeList[i].PayCode);
                        var tagcount = tagdetailslist.Count;

                        // Each employee's days start again from the clipped start date.
                        dDate = min_date;
                        for (var d = 0; d < noofdays; d++)
                        {
                            // Picks this employee's records whose date-in is the current day. A
                            // record whose date-in falls outside the visited days is never read.
                            var datarow = importswipecardList.Where(p => p.iEmpId == EmployeeList[i].iEmpId && p.iDateIn == dDate).ToList();
                            // A card is added for every visited day, even one without a record,
                            // and rowIndex then names it. rowIndex must equal the card count
                            // before each Add for the indexing to reach the new card.
                            TempswipecardView.Add(new SwipeCardView());
                            TempswipecardView[rowIndex].IsValidate = true;
                            List<long> publicholidaylist = new List<long>();
                            List<long> weekofflist = new List<long>();

                            publicholidaylist = swipecardmodel.PublicHolidaysList((int)EmployeeList[i].iEmpId, dDate, dDate, 0, EmployeeList[i].PayCode, 0, null);//0:there is no shiftid,0:there is no leavetypeid
                            weekofflist = swipecardmodel.WeeklyOffList((int)EmployeeList[i].iEmpId, dDate, dDate, 0, EmployeeList[i].PayCode, 0, null);
                            // A day without records leaves the card's detail list unset.
                            if (datarow.Count > 0)
                            {

                                for (var a = 0; a < datarow.Count; a++)
                                {
                                    // The message restarts from what the record already carries,
                                    // so earlier text is kept and this pass appends to it.
                                    exceptionMessage = string.Empty;
                                    exceptionMessage += datarow[a].validationMessage;
                                    isValidate = true;
                                    // dPayCode holds the pay code of the latest record read and is
                                    // copied onto the card after the record loop. Example: a day
                                    // whose records carry pay code 3 gives the card iPayCode 3.
                                    dPayCode = datarow[a].PayCode;
                                    // The shift is looked up per record for this employee and day.
                                    // A result of 0 means no shift and sends the record to the
                                    // not-assigned branch.
                                    var shiftid = swipecardmodel.GetShiftId((int)datarow[a].iEmpId, dDate);

                                    // The checks run in order, so a missing period wins over a
                                    // missing shift: a record lacking both gets only the period
                                    // message.
                                    if (PayFrequencyPeriod != 0)
                                    {
                                        if (shiftid != 0)
                                        {
                                            var timein = datarow[a].iTimeIn;
                                            var timeout = datarow[a].iTimeOut;
                                            var dateIn = datarow[a].iDateIn;
                                            var dateOut = datarow[a].iDateOut;
                                            var swipecodeId = datarow[a].iSwipecodeId;
                                            // The detail list is made on the first record that
                                            // passes both checks.
                                            if (TempswipecardView[rowIndex].SwipeCard_DetailsViewList == null)
                                                TempswipecardView[rowIndex].SwipeCard_DetailsViewList = new List<SwipeCard_DetailsView>();
                                            TempswipecardView[rowIndex].SwipeCard_DetailsViewList.Add(new SwipeCard_DetailsView()
                                            {
                                                iEmpId = Helper.GetStringValue(datarow[a].iEmpId),
                                                iShiftId = shiftid,
                                                dTimeIn = timein,
                                                dTimeOut = timeout,
                                                dDateIn = dateIn,
                                                dDateOut = dateOut,
                                                iTagList = datarow[a].TagList,
                                                isImportValidate = isValidate,
                                                iSwipeCodeId = Convert.ToString(swipecodeId)

                                            });
                                            TempswipecardView[rowIndex].SwipeCard_DetailsViewList[TempswipecardView[rowIndex].SwipeCard_DetailsViewList.Count - 1].isImportValidate = isValidate;
                                        }
                                        else
                                        {
                                            // A failing record adds no detail row. The card as a
                                            // whole is marked invalid, and the reason goes onto
                                            // the record.
                                            exceptionMessage += Focus.Web.Focus8.Resources.Strings.HRMS.ValidationMessages.ShiftisnotAssignedforthisDate;
                                            TempswipecardView[rowIndex].IsValidate = false;
                                        }
                                    }
                                    else
                                    {
                                        exceptionMessage += "Pay frequency not availble or not assigned to the paygroup for respective employee";
                                        TempswipecardView[rowIndex].IsValidate = false;
                                    }
                                    // Writes the built message back onto the caller's record,
                                    // where it stays after the call returns.
                                    datarow[a].validationMessage = exceptionMessage;
                                }
                            }
                            // Example: with docNumber 100 and k at 4, this card's number is 104.
                            TempswipecardView[rowIndex].sDocNo = (Helper.GetIntValue(docNumber) + k).ToString();
                            // A type 0 card spans exactly one day.
                            TempswipecardView[rowIndex].dFromDate = dDate;
                            TempswipecardView[rowIndex].dToDate = dDate;
                            TempswipecardView[rowIndex].iSwipeType = iEntryType;
                            TempswipecardView[rowIndex].iEmpId = EmployeeList[i].iEmpId;
                            TempswipecardView[rowIndex].iPayCode = dPayCode;
                            TempswipecardView[rowIndex].iPayFrequencyPeriodId = PayFrequencyPeriod;
                            // The day advances only after the card's fields are filled, so
                            // dFromDate and dToDate above hold the day just handled.
                            dDate = FPayDate.GetNextDay(dDate, false);
                            rowIndex++;
                            k++;
                        }
                    }
                }
            }

            else if (iEntryType == 1)
            {
                // Entry type 1 gives one card per employee within each pay group, spanning the
                // whole clipped range.
                List<ImportController.ImportSwipeCard> TempEmployeeList;
                var j = 0;
                var isValidate = true;
                var exceptionMessage = string.Empty;
                string docNumber = generalService.GetDocumentNo(0, SwipeCardModel.DocumentNoFieldId);
                // Keeps the first record of each distinct pay code, so each pay group is handled
                // once. Example: pay codes 4, 4, 9 give two groups.
                var PayGroupList = importswipecardList.Select(i1 => i1.PayCode).GroupBy(i1 => i1).Select(g => importswipecardList.First(p => p.PayCode == g.Key)).ToList();
                for (var pg = 0; pg < PayGroupList.Count; pg++)
                {
                    // Records with a pay group of 0 or less are left out of every card.
                    if (PayGroupList[pg].PayCode > 0)
                    {
                        // The range is reset per pay group, since the previous group's clipping
                        // changed it.
                        min_date = Convert.ToInt32(minDate);
                        max_date = Convert.ToInt32(maxDate);
                        PayFrequencyPeriod = import.GetPayFrequencyPeriod(min_date, max_date, PayGroupList[pg].PayCode);
                        var list = new PayFrequencyModel().GetPayFrequencyDates(PayFrequencyPeriod);
                        int frmdate = 0, todate = 0;
                        if (list.Count > 0)
                        {
                            frmdate = list[0];
                            todate = list[1];
                            if (min_date < frmdate)
                                min_date = frmdate;
                            if (max_date > todate)
                                max_date = todate;
                        }
                        var noofdays = FPayDate.DateDiff(min_date, max_date, DateInterval.Day);


                        var tagdetailslist = dailypayService.PagTagDetails(PayGroupList[pg].PayCode);
                        var tagcount = tagdetailslist.Count;

                        // j grows once per pay group, so every employee card in a group shares the
                        // same number. Example: with 100 fetched, all cards of the first group get
                        // 101 and those of the second get 102.
                        j++;

                        // Picks the employees whose first record carries this pay code.
                        TempEmployeeList = EmployeeList.Where(p => p.PayCode == PayGroupList[pg].PayCode).ToList();

                        for (int i = 0; i < TempEmployeeList.Count; i++)
                        {
                            if (TempEmployeeList[i].iEmpId != 0)
                            {

                                // These tags, loaded for the employee as of the range end, replace
                                // a record's own tags when those are missing or contain "0".
                                List<string> lstTag = dailypayService.LoadTagDetails(TempEmployeeList[i].iEmpId, max_date, PayGroupList[pg].PayCode, null);


                                // The shift map is kept per employee and starts empty, so the
                                // first day always loads it.
                                Dictionary<long, int> dictDate = new Dictionary<long, int>();
                                // One card per employee is added before the day loop, and all of
                                // that employee's days fill its detail list.
                                TempswipecardView.Add(new SwipeCardView());

                                dDate = min_date;
                                TempswipecardView[rowIndex].IsValidate = true;
                                List<long> publicholidaylist = new List<long>();
                                List<long> weekofflist = new List<long>();

                                publicholidaylist = swipecardmodel.PublicHolidaysList(TempEmployeeList[i].iEmpId, min_date, max_date, 0, dPayCode, 0, null);//0:there is no shiftid,0:there is no leavetypeid
                                weekofflist = swipecardmodel.WeeklyOffList(TempEmployeeList[i].iEmpId, min_date, max_date, 0, dPayCode, 0, null);
                                leaveApplicationService.LeaveApplicationDetailsForDailyMultipleDays(TempEmployeeList[i].iEmpId, min_date, max_date);
                                for (var d = 0; d < noofdays; d++)
                                {
                                    var datarow = importswipecardList.Where(p => p.iEmpId == TempEmployeeList[i].iEmpId && p.iDateIn == dDate).ToList();
                                    exceptionMessage = string.Empty;
                                    SwipeCardModel model = new SwipeCardModel();
                                    // GetShiftIdList returns shifts for the whole range at once,
                                    // and the call repeats only when a day is missing from the
                                    // map. Example: if day 12 has no entry, FirstOrDefault yields
                                    // the default pair, whose value 0 marks the shift as not
                                    // assigned.
                                    if (!dictDate.ContainsKey(dDate))
                                        dictDate = model.GetShiftIdList(TempEmployeeList[i].iEmpId, min_date, max_date, isPunchIgnoreUpdate);
                                    int shiftid = dictDate.FirstOrDefault(x => x.Key == dDate).Value;

                                    if (datarow.Count > 0)
                                    {
                                        for (var a = 0; a < datarow.Count; a++)
                                        {
                                            exceptionMessage = string.Empty;
                                            exceptionMessage += datarow[a].validationMessage;
                                            isValidate = true;


                                            // Same checks in the same order as type 0, but the
                                            // shift comes from the map rather than a per-record
                                            // lookup.
                                            if (PayFrequencyPeriod != 0)
                                            {
                                                if (shiftid != 0)
                                                {
                                                    var timein = datarow[a].iTimeIn;
                                                    var timeout = datarow[a].iTimeOut;
                                                    var dateIn = datarow[a].iDateIn;
                                                    var dateOut = datarow[a].iDateOut;
                                                    var swipecodeId = datarow[a].iSwipecodeId;

                                                    // A record keeps its own tags only when it has a
                                                    // list with no "0" entry. Example: ["2", "0"] or no
                                                    // list at all is replaced by lstTag, while ["2",
                                                    // "5"] stays.
                                                    bool isTagvalue = true;

                                                    if (datarow[a].TagList != null)
                                                    {
                                                       

                                                        datarow[a].TagList.ForEach(p =>
                                                        {
                                                            if (p == "0")
                                                                isTagvalue = false;
                                                        });


                                                    }
                                                    else
                                                    {
                                                        isTagvalue = false;
                                                    }
                                                    if (!isTagvalue)
                                                    {
                                                        datarow[a].TagList = lstTag;
                                                    }

                                                    // The detail list is created on the first valid row
                                                    // of the employee's whole range, not per day.
                                                    if (TempswipecardView[rowIndex].SwipeCard_DetailsViewList == null)
                                                        TempswipecardView[rowIndex].SwipeCard_DetailsViewList = new List<SwipeCard_DetailsView>();
                                                    TempswipecardView[rowIndex].SwipeCard_DetailsViewList.Add(new SwipeCard_DetailsView()
                                                    {
                                                        iEmpId = Helper.GetStringValue(TempEmployeeList[i].iEmpId),
                                                        iShiftId = shiftid,
                                                        dTimeIn = timein,
                                                        dTimeOut = timeout,
                                                        dDateIn = dateIn,
                                                        dDateOut = dateOut,
                                                        iTagList = datarow[a].TagList,
                                                        isImportValidate = isValidate,
                                                        iSwipeCodeId = Convert.ToString(swipecodeId)

                                                    });
                                                    TempswipecardView[rowIndex].SwipeCard_DetailsViewList[TempswipecardView[rowIndex].SwipeCard_DetailsViewList.Count - 1].isImportValidate = isValidate;
                                                }
                                                else
                                                {
                                                    exceptionMessage += Focus.Web.Focus8.Resources.Strings.HRMS.ValidationMessages.ShiftisnotAssignedforthisDate;
                                                    TempswipecardView[rowIndex].IsValidate = false;
                                                }
                                            }
                                            else
                                            {
                                                exceptionMessage += "Pay frequency not availble or not assigned to the paygroup for respective employee";
                                                TempswipecardView[rowIndex].IsValidate = false;
                                            }
                                            datarow[a].validationMessage = exceptionMessage;

                                        }
                                    }
                                    // The day moves on whether or not the employee had a record
                                    // that day.
                                    dDate = FPayDate.GetNextDay(dDate, false);

                                }
                                // Every card in this pay group uses the same j, as noted where j
                                // grows.
                                TempswipecardView[rowIndex].sDocNo = (Helper.GetIntValue(docNumber) + j).ToString();

                                // Unlike type 0, the card's dates are the clipped range rather
                                // than a single day.
                                TempswipecardView[rowIndex].dFromDate = min_date;
                                TempswipecardView[rowIndex].dToDate = max_date;
                                TempswipecardView[rowIndex].iSwipeType = iEntryType;
                                TempswipecardView[rowIndex].iEmpId = TempEmployeeList[i].iEmpId;
                                // The card takes the group's pay code, not the pay code of a
                                // record.
                                TempswipecardView[rowIndex].iPayCode = PayGroupList[pg].PayCode;
                                TempswipecardView[rowIndex].iPayFrequencyPeriodId = PayFrequencyPeriod;
                                rowIndex++;
                            }
                        }
                    }
                }
            }
            else if (iEntryType == 2)
            {
                // Entry type 2 gives one card per pay group per day, holding the rows of all that
                // group's employees for that day.
                List<ImportController.ImportSwipeCard> TempEmployeeList;
                var l = 0;
                var isValidate1 = true;
                var exceptionMessage1 = string.Empty;
                // First record per distinct pay code, as in type 1.
                var PayGroupList = importswipecardList.Select(i => i.PayCode).GroupBy(i => i).Select(g => importswipecardList.First(p => p.PayCode == g.Key)).ToList();
                string docNumber = generalService.GetDocumentNo(0, SwipeCardModel.DocumentNoFieldId);
                for (int pg = 0; pg < PayGroupList.Count; pg++)
                {
                    if (PayGroupList[pg].PayCode > 0)
                    {
                        // The range is reset and clipped per pay group, as in the other branches.
                        min_date = Convert.ToInt32(minDate);
                        max_date = Convert.ToInt32(maxDate);
                        PayFrequencyPeriod = import.GetPayFrequencyPeriod(min_date, max_date, PayGroupList[pg].PayCode);
                        var list = new PayFrequencyModel().GetPayFrequencyDates(PayFrequencyPeriod);
                        int frmdate = 0, todate = 0;
                        if (list.Count > 0)
                        {
                            frmdate = list[0];
                            todate = list[1];
                            if (min_date < frmdate)
                                min_date = frmdate;
                            if (max_date > todate)
                                max_date = todate;
                        }
                        var noofdays = FPayDate.DateDiff(min_date, max_date, DateInterval.Day);

                        var detailslist = dailypayService.PagTagDetails(PayGroupList[pg].PayCode);
                        var tagcount = detailslist.Count;
                        dDate = min_date;
                        FPayDate.IntToDate(dDate, false);
                        for (var d = 0; d < noofdays; d++)
                        {
                            // A card is added per day before any employee is read, and l counts
                            // cards across all groups. Example: with 100 fetched, the first two
                            // days of the first group get 101 and 102.
                            TempswipecardView.Add(new SwipeCardView());
                            TempswipecardView[rowIndex].IsValidate = true;
                            l++;
                            // The group's employees are picked again on each day.
                            TempEmployeeList = EmployeeList.Where(p => p.PayCode == PayGroupList[pg].PayCode).ToList();
                            for (var i = 0; i < TempEmployeeList.Count; i++)
                            {
                                var employeeRepository = Factory.GetObject<IEmployeeRepository>("EmployeeRepository");
                                // Records are matched before the employee id check, but an id of 0
                                // skips everything below.
                                var datarow = importswipecardList.Where(p => p.iEmpId == TempEmployeeList[i].iEmpId && p.iDateIn == dDate).ToList();
                                if (TempEmployeeList[i].iEmpId != 0)
                                {
                                    leaveApplicationService.LeaveApplicationDetailsForDailyMultipleDays(TempEmployeeList[i].iEmpId, min_date, max_date);
                                    List<long> publicholidaylist = new List<long>();
                                    // The holiday and weekly-off lists for the current day feed
                                    // the checks made on days without a record.
                                    publicholidaylist = swipecardmodel.PublicHolidaysList(TempEmployeeList[i].iEmpId, dDate, dDate, 0, PayGroupList[pg].PayCode, 0, null);//0:there is no shiftid,0:there is no leavetypeid
                                    List<long> weekofflist = new List<long>();
                                    weekofflist = swipecardmodel.WeeklyOffList(TempEmployeeList[i].iEmpId, dDate, dDate, 0, PayGroupList[pg].PayCode, 0, null);

                                    if (datarow.Count > 0)
                                    {

                                        for (var a = 0; a < datarow.Count; a++)
                                        {
                                            exceptionMessage1 = string.Empty;
                                            exceptionMessage1 += datarow[a].validationMessage;
                                            isValidate1 = true;
                                            // The shift is looked up per record, as in type 0.
                                            var shiftid = swipecardmodel.GetShiftId(TempEmployeeList[i].iEmpId, dDate);

                                            if (PayFrequencyPeriod != 0)
                                            {
                                                if (shiftid != 0)
                                                {
                                                    var timein = datarow[a].iTimeIn;
                                                    var timeout = datarow[a].iTimeOut;
                                                    var dateIn = datarow[a].iDateIn;
                                                    var dateOut = datarow[a].iDateOut;
                                                    var swipecodeId = datarow[a].iSwipecodeId;


                                                    var empId = datarow[a].iEmpId;
                                                    // A last working date above 0 limits which rows are
                                                    // kept. A value of 0 or less means none is set, and
                                                    // every row goes in.
                                                    long terminationDate = employeeRepository.LastWorkingDate(Convert.ToInt32(empId));

                                                    if (terminationDate > 0)
                                                    {
                                                        // Rows dated after the last working date are dropped
                                                        // without a message and without marking the card
                                                        // invalid. Example: a last working date of 20 and a
                                                        // record with date-in 21 add nothing.
                                                        if (dateIn <= terminationDate)
                                                        {
                                                            if (TempswipecardView[rowIndex].SwipeCard_DetailsViewList == null)
                                                                TempswipecardView[rowIndex].SwipeCard_DetailsViewList = new List<SwipeCard_DetailsView>();

                                                            TempswipecardView[rowIndex].SwipeCard_DetailsViewList.Add(new SwipeCard_DetailsView()
                                                            {
                                                                iEmpId = Helper.GetStringValue(TempEmployeeList[i].iEmpId),
                                                                iShiftId = shiftid,
                                                                dTimeIn = timein,
                                                                dTimeOut = timeout,
                                                                dDateIn = dateIn,
                                                                dDateOut = dateOut,
                                                                iTagList = datarow[a].TagList,
                                                                isImportValidate = isValidate1,
                                                                iSwipeCodeId = Convert.ToString(swipecodeId)

                                                            });
                                                            TempswipecardView[rowIndex].SwipeCard_DetailsViewList[TempswipecardView[rowIndex].SwipeCard_DetailsViewList.Count - 1].isImportValidate = isValidate1;
                                                        }
                                                    }
                                                    else
                                                    {

                                                        // With no last working date, the row is added as it
                                                        // stands.
                                                        if (TempswipecardView[rowIndex].SwipeCard_DetailsViewList == null)
                                                            TempswipecardView[rowIndex].SwipeCard_DetailsViewList = new List<SwipeCard_DetailsView>();
                                                        TempswipecardView[rowIndex].SwipeCard_DetailsViewList.Add(new SwipeCard_DetailsView()
                                                        {
                                                            iEmpId = Helper.GetStringValue(TempEmployeeList[i].iEmpId),
                                                            iShiftId = shiftid,
                                                            dTimeIn = timein,
                                                            dTimeOut = timeout,
                                                            dDateIn = dateIn,
                                                            dDateOut = dateOut,
                                                            iTagList = datarow[a].TagList,
                                                            isImportValidate = isValidate1,
                                                            iSwipeCodeId = Convert.ToString(swipecodeId)

                                                        });
                                                        TempswipecardView[rowIndex].SwipeCard_DetailsViewList[TempswipecardView[rowIndex].SwipeCard_DetailsViewList.Count - 1].isImportValidate = isValidate1;
                                                    }
                                                }
                                                else
                                                {
                                                    exceptionMessage1 += Focus.Web.Focus8.Resources.Strings.HRMS.ValidationMessages.ShiftisnotAssignedforthisDate;
                                                    TempswipecardView[rowIndex].IsValidate = false;
                                                }
                                            }
                                            else
                                            {
                                                exceptionMessage1 += "Pay frequency not availble or not assigned to the paygroup for respective employee";
                                                TempswipecardView[rowIndex].IsValidate = false;
                                            }
                                            datarow[a].validationMessage = exceptionMessage1;

                                        }
                                    }
                                    else
                                    {
                                        isValidate1 = true;
                                        // A day without a record for this employee still needs a
                                        // shift. If one exists, the detail list is created empty,
                                        // so the save pass can read the card's Count.
                                        if (swipecardmodel.GetShiftId(TempEmployeeList[i].iEmpId, dDate) > 0)
                                        {
                                            bool isWeeklyOff = swipecardmodel.IsWeeklyOff(TempEmployeeList[i].iEmpId, dDate, weekofflist);
                                            bool isPublicHoliday = swipecardmodel.IsPublicHoliday(TempEmployeeList[i].iEmpId, dDate, publicholidaylist);
                                            if (isWeeklyOff || isPublicHoliday)
                                            {
                                                FPayDate.GetPreviousDay(dDate, false);
                                            }
                                            if (TempswipecardView[rowIndex].SwipeCard_DetailsViewList == null)
                                                TempswipecardView[rowIndex].SwipeCard_DetailsViewList = new List<SwipeCard_DetailsView>();
                                        }
                                        else
                                        {
                                            // With no record for the day, this text has no record
                                            // to be stored on, but the card is still marked
                                            // invalid.
                                            exceptionMessage1 += Focus.Web.Focus8.Resources.Strings.HRMS.ValidationMessages.ShiftisnotAssignedforthisDate;
                                            TempswipecardView[rowIndex].IsValidate = false;
                                        }
                                    }
                                }
                            }
                            // The card gets no employee id because it spans many employees, and
                            // its from and to dates are both the current day.
                            TempswipecardView[rowIndex].sDocNo = (Helper.GetIntValue(docNumber) + l).ToString();
                            TempswipecardView[rowIndex].dFromDate = dDate;
                            TempswipecardView[rowIndex].dToDate = dDate;
                            TempswipecardView[rowIndex].iSwipeType = iEntryType;
                            TempswipecardView[rowIndex].iPayCode = PayGroupList[pg].PayCode;
                            TempswipecardView[rowIndex].iPayFrequencyPeriodId = PayFrequencyPeriod;
                            // The day advances once per card, after every employee has been
                            // handled for it.
                            dDate = FPayDate.GetNextDay(dDate, false);
                            rowIndex++;

                        }
                    }
                }
            }
            else if (iEntryType == 3)
            {
                // Entry type 3 gives one card per distinct pair of pay code and pay frequency
                // period as stamped on the records, spanning that group's own dates.
                try
                {
                    List<ImportController.ImportSwipeCard> TempEmployeeList;
                    var n = 0;
                    var isValidate1 = true;
                    var exceptionMessage1 = string.Empty;
                    // Grouping by the anonymous pair compares both values, then keeps the first
                    // record per pair. Example: (2, 10), (2, 11), (2, 10) give two groups.
                    var PayGroupList = importswipecardList.Select(i => new { i.PayCode ,i.iPayFrequencyId}).GroupBy(i => i).Select(g => importswipecardList.First(p => p.PayCode == g.Key.PayCode && p.iPayFrequencyId== g.Key.iPayFrequencyId)).ToList();
                    for (int pg = 0; pg < PayGroupList.Count; pg++)
                    {
                        if (PayGroupList[pg].PayCode > 0)
                        {
                            int frmdate = 0, todate = 0;
                            // The period dates come from the group's stamped period rather than a
                            // new lookup over the import range.
                            var list = new PayFrequencyModel().GetPayFrequencyDates(PayGroupList[pg].iPayFrequencyId);
                            var detailslist = dailypayService.PagTagDetails(PayGroupList[pg].PayCode);
                            var tagcount = detailslist.Count;
                            dDate = min_date;
                            // Unlike the other types, a document number is fetched for every
                            // group, and n counts groups. Example: a fetched value of 100 for the
                            // second group gives 102.
                            var docNumberCardEntry = generalService.GetDocumentNo(0, SwipeCardModel.DocumentNoFieldId);
                            // The stamped period goes onto the card and also drives the
                            // missing-period check below.
                            PayFrequencyPeriod = PayGroupList[pg].iPayFrequencyId;
                            // One card is added per group before its employees are read.
                            TempswipecardView.Add(new SwipeCardView());
                            TempswipecardView[rowIndex].IsValidate = true;
                            n++;
                            
                            // Takes the first record of each employee in this group. An employee
                            // with records in two periods appears in both groups.
                            TempEmployeeList = importswipecardList.Where(p => p.PayCode == PayGroupList[pg].PayCode && p.iPayFrequencyId == PayGroupList[pg].iPayFrequencyId).GroupBy(p => p.iEmpId).Select(g => g.First()).ToList();

                            // The range is taken again from this group's own records and then
                            // clipped to its period, so each group's card has its own dates.
                            min_date = Convert.ToInt32(importswipecardList.Where(p => p.PayCode == PayGroupList[pg].PayCode && p.iPayFrequencyId == PayGroupList[pg].iPayFrequencyId).Min(p => p.iDateIn));
                            max_date = Convert.ToInt32(importswipecardList.Where(p => p.PayCode == PayGroupList[pg].PayCode && p.iPayFrequencyId == PayGroupList[pg].iPayFrequencyId).Max(p => p.iDateOut));
                            if (list.Count > 0)
                            {
                                frmdate = list[0];
                                todate = list[1];
                                if (min_date < frmdate)
                                    min_date = frmdate;
                                if (max_date > todate)
                                    max_date = todate;
                            }
                            // The day count comes from the group's own clipped range.
                            var noofdays = FPayDate.DateDiff(min_date, max_date, DateInterval.Day);
                            for (var i = 0; i < TempEmployeeList.Count; i++)
                            {
                                if (TempEmployeeList[i].iEmpId != 0)
                                {
                                    // Each employee walks the group's days from the clipped start.
                                    dDate = min_date;
                                    leaveApplicationService.LeaveApplicationDetailsForDailyMultipleDays(TempEmployeeList[i].iEmpId, min_date, max_date);


                                    for (var d = 0; d < noofdays; d++)
                                    {
                                        List<long> publicholidaylist = new List<long>();
                                        publicholidaylist = swipecardmodel.PublicHolidaysList(TempEmployeeList[i].iEmpId, dDate, dDate, 0, PayGroupList[pg].PayCode, 0, null);//0:there is no shiftid,0:there is no leavetypeid
                                        List<long> weekofflist = new List<long>();
                                        weekofflist = swipecardmodel.WeeklyOffList(TempEmployeeList[i].iEmpId, dDate, dDate, 0, PayGroupList[pg].PayCode, 0, null);
                                        var datarow = importswipecardList.Where(p => p.iEmpId == TempEmployeeList[i].iEmpId && p.iDateIn == dDate).ToList();
                                        if (datarow.Count > 0)
                                        {
                                            for (var a = 0; a < datarow.Count; a++)
                                            {
                                                exceptionMessage1 = string.Empty;
                                                exceptionMessage1 += datarow[a].validationMessage;
                                                isValidate1 = true;
                                                // The shift is looked up per record for this
                                                // employee and day.
                                                var shiftid = swipecardmodel.GetShiftId(TempEmployeeList[i].iEmpId, dDate);
                                                if (PayFrequencyPeriod != 0)
                                                {
                                                    if (shiftid != 0)
                                                    {
                                                        var timein = datarow[a].iTimeIn;
                                                        var timeout = datarow[a].iTimeOut;
                                                        var dateIn = datarow[a].iDateIn;
                                                        var dateOut = datarow[a].iDateOut;
                                                        var swipecodeId = datarow[a].iSwipecodeId;
                                                        // A missing tag list becomes an empty one, so the
                                                        // row never carries null tags.
                                                        if (datarow[a].TagList == null)
                                                            datarow[a].TagList = new List<string>();
                                                        TempswipecardView[rowIndex].SwipeCard_DetailsViewList.Add(new SwipeCard_DetailsView()
                                                        {
                                                            iEmpId = Helper.GetStringValue(TempEmployeeList[i].iEmpId),
                                                            iShiftId = shiftid,
                                                            dTimeIn = timein,
                                                            dTimeOut = timeout,
                                                            dDateIn = dateIn,
                                                            dDateOut = dateOut,
                                                            iTagList = datarow[a].TagList,
                                                            isImportValidate = isValidate1,
                                                            iSwipeCodeId = Convert.ToString(swipecodeId)

                                                        });
                                                        TempswipecardView[rowIndex].SwipeCard_DetailsViewList[TempswipecardView[rowIndex].SwipeCard_DetailsViewList.Count - 1].isImportValidate = isValidate1;
                                                    }
                                                    else
                                                    {
                                                        exceptionMessage1 += Focus.Web.Focus8.Resources.Strings.HRMS.ValidationMessages.ShiftisnotAssignedforthisDate;
                                                        TempswipecardView[rowIndex].IsValidate = false;
                                                    }
                                                }
                                                else
                                                {
                                                    exceptionMessage1 += "Pay frequency not availble or not assigned to the paygroup for respective employee";
                                                    TempswipecardView[rowIndex].IsValidate = false;
                                                }
                                                datarow[a].validationMessage = exceptionMessage1;

                                            }
                                        }
                                        // The day advances whether or not the employee had records
                                        // that day.
                                        dDate = FPayDate.GetNextDay(dDate, false);
                                    }
                                }
                            }
                            TempswipecardView[rowIndex].sDocNo = (Helper.GetIntValue(docNumberCardEntry) + n).ToString();
                            // The card covers the group's clipped range, from its earliest date-in
                            // to its latest date-out.
                            TempswipecardView[rowIndex].dFromDate = min_date;
                            TempswipecardView[rowIndex].dToDate = max_date;
                            TempswipecardView[rowIndex].iSwipeType = iEntryType;
                            TempswipecardView[rowIndex].iPayCode = PayGroupList[pg].PayCode;
                            TempswipecardView[rowIndex].iPayFrequencyPeriodId = PayFrequencyPeriod;
                            rowIndex++;
                        }
                    }
                    rowIndex = 0;

                }
                catch (Exception e)
                {
                    throw;
                }
            }

            // Only the first card of each pay group is used to read the swipe type. All cards in
            // one call share the same entry type, and each branch below works over the cards of
            // that pay group, so every card is saved once.
            var swipecardViewByPayCode = TempswipecardView.GroupBy(n => n.iPayCode).Select(g => g.First()).ToList();

            // Each pay code is handled once, and the save path follows the swipe type of that pay
            // code's first card.
            for (var k = 0; k < swipecardViewByPayCode.Count; k++)
            {

                // save
                if (swipecardViewByPayCode[k].iSwipeType == 0)
                {
                    // Swipe type 0 first deletes the stored cards that this import replaces, then
                    // saves the imported cards as new ones.
                    Logger.Info("Swipe Sync save option: Ignore Existing Data is not selected it will delete existing data");
                    var swipecardList = TempswipecardView.Where(p => p.iPayCode == swipecardViewByPayCode[k].iPayCode).ToList();
                    var deletebyPaycode = new List<SwipeCardView>();
                    for (int i = 0; i < swipecardList.Count; i++)
                    {
                        // Loads the stored cards for this card's pay code and period.
                        deletebyPaycode = swipecardmodel.LoadPaygroupDetails(swipecardList[i].iPayCode, swipecardList[i].iPayFrequencyPeriodId);

                        for (int j = 0; j < deletebyPaycode.Count; j++)
                        {
                            // A stored card is deleted only when this import has a card with rows
                            // for the same employee and from-date, so other stored days are kept.
                            if (TempswipecardView.Where(p => p.iEmpId == deletebyPaycode[j].iEmpId && p.dFromDate == deletebyPaycode[j].dFromDate && p.SwipeCard_DetailsViewList.Count > 0).ToList().Count > 0)
                            {
                                // Each stored card removed here is a whole transaction, found by
                                // its iTransId.
                                swipecardmodel.Delete(deletebyPaycode[j].iTransId, false, false);////delete the previous data for the specific employees
                            }
                        }
                    }
                    // Saving starts only after all deletes for the pay code are done. Cards
                    // without detail rows are not saved.
                    for (var d = 0; d < TempswipecardView.Count; d++)
                    {
                        if (TempswipecardView[d].iPayCode == swipecardViewByPayCode[k].iPayCode && TempswipecardView[d].SwipeCard_DetailsViewList.Count > 0)
                        {
                            //Filter only imported data
                            TempswipecardView[d].SwipeCard_DetailsViewList = TempswipecardView[d].SwipeCard_DetailsViewList.Where(p => p.isImportValidate).ToList();
                            // Each saved card adds one to count.
                            swipecardmodel.getSave(TempswipecardView[d]);
                            count++;
                        }
                    }
                }

                else if (swipecardViewByPayCode[k].iSwipeType == 1)// inserting and updating swipe card details
                {
                    // Swipe type 1 merges each card into the stored card with the same pay code,
                    // period and employee when one exists, and saves it as new otherwise.
                    ICommonMethodsRepository commonMethodsRepository = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");

                    for (var d = 0; d < TempswipecardView.Count; d++)
                    {
                        if (TempswipecardView[d].iPayCode != swipecardViewByPayCode[k].iPayCode)
                            continue;
                        string queryString;
                        string exceptionMessage = string.Empty;
                        // The pay code, period and employee id are formatted into the query text.
                        // The single value returned is read as the stored card's id, and a value
                        // not read as above 0 sends the card to the new-card path.
                        queryString = string.Format("select iTransId from tPay_SwipeCard where ipayCode={0} and iPayFrequencyPeriodId={1} and iEmpId={2}", TempswipecardView[d].iPayCode, TempswipecardView[d].iPayFrequencyPeriodId, TempswipecardView[d].iEmpId);
                        int iSwipeCardId = Helper.GetIntValue(commonMethodsRepository.GetSqlSingleValueResult(queryString, ref exceptionMessage));

                        if (iSwipeCardId > 0 && TempswipecardView[d].SwipeCard_DetailsViewList.Count > 0)
                        {
                            //For Save details
                            var savecarddetails = swipecardmodel.FindBy(iSwipeCardId, TempswipecardView[d].iEmpId, TempswipecardView[d].dFromDate, TempswipecardView[d].dToDate, swipecardViewByPayCode[k].iSwipeType, 0, 1);
                            var details = savecarddetails.SwipeCard_DetailsViewList;
                            var loopquery = new List<SwipeCard_DetailsView>();
                            // loopquery starts as a copy of the stored rows. Matched stored rows
                            // are removed and every imported row is appended, so imported rows
                            // replace their stored twins and unmatched stored rows stay.
                            loopquery = savecarddetails.SwipeCard_DetailsViewList.ToList();
                            // Min and Max throw on an empty sequence, so this path is taken only
                            // for an imported card with detail rows, and expects the stored card to
                            // have at least one.
                            var detailsMinDate = details.Min(p => p.dDateIn);
                            var detailsMaxDate = details.Max(p => p.dDateOut);
                            var givenlist = TempswipecardView[d].SwipeCard_DetailsViewList;
                            var givenminDate = givenlist.Min(p => p.dDateIn);
                            var givenmaxDate = givenlist.Max(p => p.dDateOut);
                            // The card's range widens to cover both sets of rows. Example: stored
                            // rows from 5 to 12 and imported rows from 10 to 15 give 5 to 15.
                            TempswipecardView[d].dFromDate = givenminDate;
                            TempswipecardView[d].dToDate = givenmaxDate;
                            if (detailsMinDate <= givenminDate)
                                TempswipecardView[d].dFromDate = detailsMinDate;
                            if (detailsMaxDate >= givenmaxDate)
                                TempswipecardView[d].dToDate = detailsMaxDate;
                            for (var g = 0; g < givenlist.Count(); g++)
                            {
                                for (var i = 0; i < details.Count(); i++)
                                {
                                    // A stored employee id may carry a prefix before '|', and only
                                    // the part after it is compared. Example: "3|17" compares as
                                    // "17".
                                    string sempid = details[i].iEmpId;
                                    if (details[i].iEmpId.Contains('|'))
                                        sempid = details[i].iEmpId.Split('|')[1];
                                    // Rows match on employee id, date-in and date-out together.
                                    if (sempid == givenlist[g].iEmpId && details[i].dDateIn == givenlist[g].dDateIn && details[i].dDateOut == givenlist[g].dDateOut)
                                    {
                                        // Single finds the matching stored row again by its last
                                        // '|' segment and requires exactly one such row.
                                        var row = details.Single(r => r.iEmpId.Split('|').Last() == givenlist[g].iEmpId && r.dDateIn == givenlist[g].dDateIn && r.dDateOut == givenlist[g].dDateOut);
                                        if (row != null)
                                        {
                                            // Taking the stored body and card ids makes the save
                                            // update that stored row instead of adding a new one.
                                            givenlist[g].iBodyId = details[i].iBodyId;
                                            givenlist[g].iSwipeCardId = details[i].iSwipeCardId;
                                            loopquery.Remove(row);
                                        }
                                    }
                                }
                                // Every imported row is appended, matched or not, and each adds
                                // one to count.
                                loopquery.Add(givenlist[g]);
                                count++;
                            }
                            // The card is pointed at the stored transaction and its document
                            // number, so getSave writes the merged rows onto the existing card.
                            TempswipecardView[d].SwipeCard_DetailsViewList = null;
                            TempswipecardView[d].iTransId = iSwipeCardId;
                            TempswipecardView[d].sDocNo = savecarddetails.sDocNo;
                            TempswipecardView[d].SwipeCard_DetailsViewList = loopquery;
                            swipecardmodel.getSave(TempswipecardView[d]);
                        }
                        else if (TempswipecardView[d].SwipeCard_DetailsViewList.Count > 0)
                        {
                            // No stored card, or no imported rows to merge: a card with rows is
                            // saved new, keeping only the rows marked isImportValidate.
                            TempswipecardView[d].SwipeCard_DetailsViewList = TempswipecardView[d].SwipeCard_DetailsViewList.Where(p => p.isImportValidate).ToList();
                            swipecardmodel.getSave(TempswipecardView[d]);
                            count++;
                        }
                    }
                }
                else if (swipecardViewByPayCode[k].iSwipeType == 2)
                {
                    // Swipe type 2 sends the rows of cards whose from-date already has a stored
                    // card for the pay code in one batch update, and saves the rest as new cards.
                    IImportRepository importRepository = Factory.GetObject<IImportRepository>("ImportRepository");
                    List<SwipeCardDS> swipecarddetList = new List<SwipeCardDS>();
                    ICommonMethodsRepository commonMethodsRepository = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");
                    var swipecarviewlistsave = new List<SwipeCardView>();

                    TempswipecardView.Where(q => q.iPayCode == swipecardViewByPayCode[k].iPayCode).ToList().ForEach(q =>
                        {
                            string queryString;
                            string exceptionMessage = string.Empty;
                            // The lookup key is the from-date and pay code only, matching the
                            // one-card-per-day layout of type 2.
                            queryString = string.Format("select iTransId from tPay_SwipeCard where dFromDate={0} and iPayCode={1}", q.dFromDate, q.iPayCode);
                            int iTransId = Helper.GetIntValue(commonMethodsRepository.GetSqlSingleValueResult(queryString, ref exceptionMessage));

                            if (iTransId > 0)
                            {
                                SwipeCardDS details_swipecard = new SwipeCardDS();
                                // The card's swipeCardDS gets a fresh detail list built from the
                                // card's rows, each tied to the stored card through iSwipeCardId.
                                details_swipecard = q.swipeCardDS;

                                details_swipecard.swipeCardDetailsList = new List<SwipeCard_DetailsDS>();

                                q.SwipeCard_DetailsViewList.ForEach(p =>
                                {
                                    // Detail rows hold the employee id as text, and it is turned
                                    // back into an int here.
                                    int iEmpId = Helper.GetIntValue(p.iEmpId);

                                    details_swipecard.swipeCardDetailsList.Add(new SwipeCard_DetailsDS { iEmpId = iEmpId, dDateIn = p.dDateIn, dTimeIn = p.dTimeIn, dDateOut = p.dDateOut, dTimeOut = p.dTimeOut, iShiftId = p.iShiftId, iSwipeCardId = iTransId, iTagList = p.iTagList });
                                });
                                swipecarddetList.Add(details_swipecard);
                            }
                            else
                            {
                                swipecarviewlistsave.Add(q);
                            }
                        }
                   );
                    // The batch is sent once for all matched cards and adds one to count, however
                    // many cards it holds.
                    if (swipecarddetList.Count > 0)
                    {
                        importRepository.UpdateAndInsertSwipecardDetails(swipecarddetList);
                        count++;
                    }
                    for (var d = 0; d < swipecarviewlistsave.Count; d++)
                    {
                        // New cards without rows are skipped. The rest keep only the rows marked
                        // isImportValidate before saving.
                        if (swipecarviewlistsave[d].SwipeCard_DetailsViewList.Count == 0)
                            continue;
                        swipecarviewlistsave[d].SwipeCard_DetailsViewList = swipecarviewlistsave[d].SwipeCard_DetailsViewList.Where(p => p.isImportValidate).ToList();
                        swipecardmodel.getSave(swipecarviewlistsave[d]);
                        count++;
                    }
                    
                }
                else if (swipecardViewByPayCode[k].iSwipeType == 3)// update and insert
                {

                    // Swipe type 3 works like type 1, but the stored card is found by pay code and
                    // period alone, since a type 3 card covers many employees.
                    ICommonMethodsRepository commonMethodsRepository = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");

                    for (var d = 0; d < TempswipecardView.Count; d++)
                    {
                        if (TempswipecardView[d].iPayCode != swipecardViewByPayCode[k].iPayCode)
                            continue;
                        string queryString;
                        string exceptionMessage = string.Empty;
                        queryString = string.Format("select iTransId from tPay_SwipeCard where ipayCode={0} and iPayFrequencyPeriodId={1}", TempswipecardView[d].iPayCode, TempswipecardView[d].iPayFrequencyPeriodId);
                        int iSwipeCardId = Helper.GetIntValue(commonMethodsRepository.GetSqlSingleValueResult(queryString, ref exceptionMessage));

                        // A stored card is merged only when the imported card has rows. Otherwise
                        // the card falls to the new-card path.
                        if (iSwipeCardId > 0 && TempswipecardView[d].SwipeCard_DetailsViewList.Count > 0)
                        {
                            //For Save details
                            var savecarddetails = swipecardmodel.FindBy(iSwipeCardId, TempswipecardView[d].iEmpId, TempswipecardView[d].dFromDate, TempswipecardView[d].dToDate, swipecardViewByPayCode[k].iSwipeType, 0, 1);
                            var details = savecarddetails.SwipeCard_DetailsViewList;
                            var loopquery = new List<SwipeCard_DetailsView>();
                            loopquery = savecarddetails.SwipeCard_DetailsViewList.ToList();
                            // Same range widening as type 1: the earliest date-in and latest
                            // date-out over stored and imported rows.
                            var detailsMinDate = details.Min(p => p.dDateIn);
                            var detailsMaxDate = details.Max(p => p.dDateOut);
                            var givenlist = TempswipecardView[d].SwipeCard_DetailsViewList;
                            var givenminDate = givenlist.Min(p => p.dDateIn);
                            var givenmaxDate = givenlist.Max(p => p.dDateOut);
                            TempswipecardView[d].dFromDate = givenminDate;
                            TempswipecardView[d].dToDate = givenmaxDate;
                            if (detailsMinDate <= givenminDate)
                                TempswipecardView[d].dFromDate = detailsMinDate;
                            if (detailsMaxDate >= givenmaxDate)
                                TempswipecardView[d].dToDate = detailsMaxDate;
                            for (var g = 0; g < givenlist.Count(); g++)
                            {
                                for (var i = 0; i < details.Count(); i++)
                                {
                                    // Only the part after '|' in a stored id is compared, as in
                                    // type 1.
                                    string sempid = details[i].iEmpId;
                                    if (details[i].iEmpId.Contains('|'))
                                        sempid = details[i].iEmpId.Split('|')[1];
                                    if (sempid == givenlist[g].iEmpId && details[i].dDateIn == givenlist[g].dDateIn && details[i].dDateOut == givenlist[g].dDateOut)
                                    {
                                        try
                                        {
                                            // Any exception during this match is caught, and the
                                            // imported row is then appended without the stored
                                            // ids.
                                            var row = details.Single(r => r.iEmpId.Split('|')[1] == givenlist[g].iEmpId && r.dDateIn == givenlist[g].dDateIn && r.dDateOut == givenlist[g].dDateOut);
                                            if (row != null)
                                            {
                                                givenlist[g].iBodyId = details[i].iBodyId;
                                                givenlist[g].iSwipeCardId = details[i].iSwipeCardId;
                                                // A matched imported row takes the stored prefix.
                                                // Example: stored "3|17" and imported "17" give
                                                // "3|17".
                                                givenlist[g].iEmpId = details[i].iEmpId.Split('|')[0] + "|" + givenlist[g].iEmpId;
                                                //the emp id of the detail data has the form "99|earlyin,NS2|earlyout", so the original data is kept after removing the emp id
                                                loopquery.Remove(row);
                                            }
                                        }
                                        catch (Exception e)
                                        {

                                        }
                                    }
                                    if (details.Count > 0)
                                    {
                                        // Each stored row's tags lose any prefix before '|'.
                                        // Example: "a|b" becomes "b".
                                        for (int list = 0; list < details[i].iTagList.Count(); list++)
                                        {
                                            if (details[i].iTagList[list].Contains('|'))
                                                details[i].iTagList[list] = details[i].iTagList[list].Split('|')[1];
                                        }
                                    }
                                }
                                // Example: an unmatched imported "17" becomes "|17".
                                if (!givenlist[g].iEmpId.Contains("|"))
                                    givenlist[g].iEmpId = "|" + givenlist[g].iEmpId;//Because while adding(saving/loading) remove Emplyee Id and then save
                                // Imported tags are reduced the same way as the stored ones.
                                for (int list = 0; list < givenlist[g].iTagList.Count(); list++)
                                {
                                    if (givenlist[g].iTagList[list].Contains('|'))
                                        givenlist[g].iTagList[list] = givenlist[g].iTagList[list].Split('|')[1];
                                }
                                // Every imported row, matched or not, is tied to the stored card's
                                // id.
                                givenlist[g].iSwipeCardId = iSwipeCardId;
                                loopquery.Add(givenlist[g]);
                                count++;
                            }
                            // As in type 1, the card takes the stored id and document number, so
                            // the merged rows are saved onto the existing card.
                            TempswipecardView[d].SwipeCard_DetailsViewList = null;
                            TempswipecardView[d].iTransId = iSwipeCardId;
                            TempswipecardView[d].sDocNo = savecarddetails.sDocNo;
                            TempswipecardView[d].SwipeCard_DetailsViewList = loopquery;
                            // Before saving, each row's employee id is replaced by the text of
                            // Helper.GetComboValue applied to its '|' form.
                            TempswipecardView[d].SwipeCard_DetailsViewList.ForEach(e => { e.iEmpId = Helper.GetComboValue(e.iEmpId).ToString(); });
                            swipecardmodel.getSave(TempswipecardView[d]);
                        }
                        else if (TempswipecardView[d].SwipeCard_DetailsViewList.Count > 0)
                        {
                            // A new card keeps only the rows marked isImportValidate and adds one
                            // to count.
                            TempswipecardView[d].SwipeCard_DetailsViewList = TempswipecardView[d].SwipeCard_DetailsViewList.Where(p => p.isImportValidate).ToList();
                            swipecardmodel.getSave(TempswipecardView[d]);
                            count++;
                        }
                    }
                   
                }
               
            }
            // Returns the running count, built up from the save paths as described on the method.
            return count;
        }
    }
}
