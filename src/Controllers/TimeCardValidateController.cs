/*
 * Validates a batch of imported swipe-card records sent in one POST and returns validation
 * messages keyed by a running counter. First, each record's PayCode and iPayFrequencyId are filled
 * in from its employee id and dates. The records are then grouped by employee and by PayCode, and
 * the batch's overall date range is clipped to each group's pay-frequency period. The time-card
 * entry type picks one of four ways to lay out the SwipeCardView list: per employee per day, per
 * employee per pay group, per pay group per day, or per pay group. In every layout, each swipe is
 * checked for a pay-frequency period and an assigned shift. Any failure text is appended to the
 * record's own validationMessage, written back to the record and added to the dictionary.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Service;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Service;
using Strings = Focus.Web.Focus8.Resources.Strings;
using Focus.HRMS.UI.Controllers;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
namespace HrmsApi.Controllers
{
 /// <summary>
 /// Web API controller with one action, which validates an imported swipe-card batch.
 /// </summary>
 public class TimeCardValidateController : BaseController
 {
  /// <summary>
  /// As a POST action that takes a complex type, Web API binds the list from the request body. The
  /// list must not be empty, because Min and Max below throw InvalidOperationException on an empty
  /// sequence. The records are changed in place: PayCode, iPayFrequencyId and validationMessage are
  /// set on them, and in entry type 1 so is TagList.
  /// </summary>
  [System.Web.Http.HttpPost]  
  public Dictionary<int, string> TimeCardValidate(List<Focus.HRMS.UI.Controllers.ImportController.ImportSwipeCard> importswipecardList)
  {
   SeetingsResponseMessage message = new SeetingsResponseMessage();
   // The instance created on the line above is discarded here. The cast throws
   // InvalidCastException if the settings helper returns a different type.
   message = (SeetingsResponseMessage)Helper.GetGlobalPreferencesSettings();
   int iFullDayDuration = 0;
   // With no preference rows, iFullDayDuration stays 0. Its only use is as an argument to
   // GetShiftIdList in entry type 1.
   if (message.preferenceValue_DetailsDSList.Count > 0)
   {
    // Takes the first row with category 24 and field 8. If the list has rows but none of them
    // matches, indexing with [0] throws ArgumentOutOfRangeException.
    iFullDayDuration = Helper.GetIntValue(message.preferenceValue_DetailsDSList.Where(x => x.iCategoryId == 24 && x.iFieldId == 8).ToList()[0].iValue);
   }
   // Each entry-type branch below replaces this instance with a fresh dictionary before adding to
   // it.
   Dictionary<int, string> dictionaryValidation = new Dictionary<int, string>();
   // The services are resolved by name through Factory once, then reused for every employee, pay
   // group, day and swipe below.
   var objGeneralservices = Factory.GetObject<IGeneralService>("GeneralService");
   var objpayrollservice = Factory.GetObject<IDailyPayrollService>("DailyPayrollService");
   var objLeaveApplicationService = Factory.GetObject<ILeaveApplicationService>("LeaveApplicationService");
   var objSwipeCardService = Factory.GetObject<ISwipeCardService>("SwipeCardService");
   Logger.Error("before timecardentry type", nameof(TimeCardValidate), "D:\\HCMProd\\HrmsApi\\Controllers\\ShiftController.cs", 2691);
   ImportModel import = new ImportModel();
   SwipeCardModel model = new SwipeCardModel();
   // EntryType chooses the branch: 0 builds one view per employee per day, 1 one view per employee
   // per pay group, 2 one view per pay group per day, and 3 one view per pay group.
   var EntryType = model.TimecardEntryType();
   List<SwipeCardView> lstSwipeCardview = new List<SwipeCardView>();
   Logger.Error("after timecardentry type", nameof(TimeCardValidate), "D:\\HCMProd\\HrmsApi\\Controllers\\ShiftController.cs", 2696);
   // Fills PayCode and iPayFrequencyId on every record before any grouping, because the GroupBy on
   // PayCode and the per-group lookups below read these fields. Each record's frequency period is
   // looked up from its own in and out dates.
   importswipecardList.ForEach(p =>
   {
    p.PayCode = import.GetPayGroupIdUsingEmpId(p.iEmpId);
    p.iPayFrequencyId = import.GetPayFrequencyPeriod(p.iDateIn, p.iDateOut, p.PayCode);
   });
   #region empty date
   // payfreqid is overwritten for each employee or pay group before it is read. PayPeriodId is set
   // only inside entry type 0.
   int payfreqid = 0;
   int PayPeriodId = 0;
   #endregion
   #region partial date
   // Keeps the first record of each iEmpId, in input order. That record's PayCode is what matches
   // the employee to a pay group in entry types 1 to 3.
   List<ImportController.ImportSwipeCard> EmployeeList = importswipecardList
   .GroupBy(i => i.iEmpId)
   .Select(g => g.First())
   .ToList();
   #endregion
   #region Employeewise
   // iterator supplies dictionary keys only in entry type 1; the other branches keep their own
   // counters.
   int iterator = 0;
   // The batch window runs from the earliest iDateIn to the latest iDateOut across all employees.
   // Each branch restarts from this window and clips it per employee or per pay group.
   // Convert.ToInt32 throws OverflowException if a date value does not fit in an int.
   long minDate = importswipecardList.Min(p => p.iDateIn);
   long maxDate = importswipecardList.Max(p => p.iDateOut);
   int fromDate = Convert.ToInt32(minDate);
   int toDate = Convert.ToInt32(maxDate);
   long dDate = fromDate;

        // Entry type 0: for each employee, one SwipeCardView is built per day of that employee's
        // clipped window. The views are numbered one after another across all employees by
        // dictionaryindex.
        if (EntryType == 0)
        {
                dictionaryValidation = new Dictionary<int, string>();
                int recordCount = 0;
                bool bvalidate = true;
                string StrValidation = string.Empty;
                bool weekoff = false;
                // The base document number comes from the same GetDocumentNo call in every branch.
                // Each view's number adds an offset to it, so the base must parse as an int through
                // Helper.GetIntValue.
                string docNumber = objGeneralservices.GetDocumentNo(0, SwipeCardModel.DocumentNoFieldId);
                lstSwipeCardview = new List<SwipeCardView>();
                int dictionaryindex = 0;
                for (int empin = 0; empin < EmployeeList.Count; empin++)
                    {
                        // Employees with iEmpId 0 are skipped entirely. They get no views, and
                        // their records add no dictionary entries.
                        if (EmployeeList[empin].iEmpId != 0)
                        {
                            // fromDate and toDate start from the import's own window for each
                            // employee and are clipped to its pay-frequency window.
                            fromDate = Convert.ToInt32(minDate);
                            toDate = Convert.ToInt32(maxDate);
                            // The frequency period is looked up again from the batch window and
                            // this employee's PayCode, not read from the records' iPayFrequencyId.
                            // A result of 0 makes every swipe of this employee fail the
                            // pay-frequency check below.
                            payfreqid = import.GetPayFrequencyPeriod(fromDate, toDate, EmployeeList[empin].PayCode);
                            List<int> startendDate = new PayFrequencyModel().GetPayFrequencyDates(payfreqid);
                            int startDate = 0;
                            int endDate = 0;
                            // The list from GetPayFrequencyDates is read as start then end. An
                            // empty list leaves the window unclipped. Example: a period from 1 to
                            // 30 and a batch from 5 to 40 give fromDate 5 and toDate 30.
                            if (startendDate.Count > 0)
                            {
                                startDate = startendDate[0];
                                endDate = startendDate[1];
                                if (fromDate < startDate)
                                {
                                    fromDate = startDate;
                                }
                                if (toDate > endDate)
                                {
                                    toDate = endDate;
                                }
                            }
                            // diff is how many times the day loop runs. dDate starts at fromDate
                            // and moves forward one day per pass through GetNextDay.
                            var diff = FPayDate.DateDiff(fromDate, toDate, Focus.HRMS.DS.DateInterval.Day, false);
                            int tagcount = objpayrollservice.PagTagDetails(EmployeeList[empin].PayCode).Count;
                                dDate = fromDate;
                                // Leave applications are fetched once per employee for the whole
                                // clipped window and then rechecked for each swipe's day.
                                List<LeaveApplicationDS> LeaveApplicationDSList = objLeaveApplicationService.LeaveApplicationDetailsForDailyMultipleDays(EmployeeList[empin].iEmpId, fromDate, toDate);
                                // Walks diff consecutive days from the clipped start. One view
                                // is added per day even when the employee has no swipe that day,
                                // so dictionaryindex stays in step with the list index.
                                for (int empdateiterate = 0; empdateiterate < diff; empdateiterate++)
                                {
                                    weekoff = false;
                                    bool leave = false;
                                    // Records are matched on employee and exact iDateIn, so a
                                    // record whose iDateIn falls outside the clipped window is
                                    // never visited and gets no dictionary entry.
                                    var daySwipes = importswipecardList.Where(p => p.iEmpId == EmployeeList[empin].iEmpId && p.iDateIn == dDate).ToList();
                                    lstSwipeCardview.Add(new SwipeCardView());
                                    // A view starts out valid and is marked invalid as soon as one
                                    // swipe of that day fails a check. Later swipes that pass do
                                    // not set it back to valid.
                                    lstSwipeCardview[dictionaryindex].IsValidate = true;
                                    List<long> PhList = new List<long>();
                                    PhList = model.PublicHolidaysList(EmployeeList[empin].iEmpId, dDate, dDate, 0, EmployeeList[empin].PayCode, 0, null);
                                    List<long> wList = new List<long>();
                                    wList = model.WeeklyOffList(EmployeeList[empin].iEmpId, dDate, dDate, 0, EmployeeList[empin].PayCode, 0, null);
                                    if (daySwipes.Count > 0)
                                    {
                                      for (int subcnt = 0; subcnt < daySwipes.Count; subcnt++)
                                      {
                                        // The message starts from whatever the record already
                                        // carries, so text already on the record is kept and the
                                        // checks below append to it.
                                        StrValidation = string.Empty;
                                        StrValidation += daySwipes[subcnt].validationMessage;
                                        bvalidate = true;
                                        // PayPeriodId is declared outside the loops, so a day
                                        // without swipes is stamped with the PayCode of the last
                                        // swipe seen, even one from an earlier employee. Before
                                        // any swipe has been seen, it is 0.
                                        PayPeriodId = daySwipes[subcnt].PayCode;
                                        // The shift is looked up for the day being walked, dDate,
                                        // for each swipe of that day.
                                        int iShiftId = model.GetShiftId(daySwipes[subcnt].iEmpId, dDate);
                                        // The checks run in order: pay-frequency period first,
                                        // then shift. A swipe that fails either one is left out of
                                        // the view's detail rows but still gets a dictionary
                                        // entry.
                                        if (payfreqid != 0)
                                        {
                                          if (iShiftId != 0)
                                          {
                                                        long iTimeIn = daySwipes[subcnt].iTimeIn;
                                                        long iTimeOut = daySwipes[subcnt].iTimeOut;
                                                        long iDateIn = daySwipes[subcnt].iDateIn;
                                                        long iDateOut = daySwipes[subcnt].iDateOut;
                                                        int iSwipecode = daySwipes[subcnt].iSwipecodeId;
                                                        // The scan stops at the first leave application that
                                                        // IsLeave accepts for dDate. The iHalfDay codes 1, 2
                                                        // and 3 compare dDate with the leave's end date, its
                                                        // start date, or either.
                                                        for (int dscnt = 0; dscnt < LeaveApplicationDSList.Count; dscnt++)
                                                            {
                                                                leave = objSwipeCardService.IsLeave(LeaveApplicationDSList[dscnt], dDate, 0);
                                                                LeaveApplicationDS leaveobj = LeaveApplicationDSList[dscnt];
                                                                if (leave)
                                                                {
                                                                    if (leaveobj.fDuration < 1)
                                                                    {
                                                                        bvalidate = true;
                                                                        break;
                                                                    }
                                                                    else if (leaveobj.iHalfDay == 1 && leaveobj.dToDate == dDate)
                                                                    {
                                                                        bvalidate = true;
                                                                        break;
                                                                    }
                                                                    else if (leaveobj.iHalfDay == 2 && leaveobj.dFromDate == dDate)
                                                                    {
                                                                        bvalidate = true;
                                                                        break;
                                                                    }
                                                                    else if (leaveobj.iHalfDay == 3 && (leaveobj.dFromDate == dDate || leaveobj.dToDate == dDate))
                                                                    {
                                                                        bvalidate = true;
                                                                        break;
                                                                    }
                                                                    break;
                                                                }
                                                            }
                                                            // The detail list is created when the first swipe
                                                            // passes both checks, so a day with no passing swipe
                                                            // keeps a null SwipeCard_DetailsViewList.
                                                            if (lstSwipeCardview[dictionaryindex].SwipeCard_DetailsViewList == null)
                                                            {
                                                                lstSwipeCardview[dictionaryindex].SwipeCard_DetailsViewList = new List<SwipeCard_DetailsView>();
                                                            }
                                                            // Each passing swipe becomes one detail row. The row
                                                            // holds the swipe's own in and out dates and times,
                                                            // the shift found for dDate, and the record's
                                                            // TagList unchanged.
                                                            lstSwipeCardview[dictionaryindex].SwipeCard_DetailsViewList.Add(new SwipeCard_DetailsView
                                                            {
                                                                iEmpId = Helper.GetStringValue(daySwipes[subcnt].iEmpId),
                                                                iShiftId = iShiftId,
                                                                dTimeIn = iTimeIn,
                                                                dTimeOut = iTimeOut,
                                                                dDateIn = iDateIn,
                                                                dDateOut = iDateOut,
                                                                iTagList = daySwipes[subcnt].TagList,
                                                                isImportValidate = bvalidate,
                                                                iSwipeCodeId = iSwipecode.ToString()
                                                            });
                                                            lstSwipeCardview[dictionaryindex].SwipeCard_DetailsViewList[lstSwipeCardview[dictionaryindex].SwipeCard_DetailsViewList.Count - 1].isImportValidate = bvalidate;
                                                        }
                                                        else
                                                        {
                                                        // The shift message is appended after any text the
                                                        // record already carried.
                                                        StrValidation += Strings.HRMS.ValidationMessages.ShiftisnotAssignedforthisDate;
                                                        lstSwipeCardview[dictionaryindex].IsValidate = false;
                                                    }

                                                }
                                                else
                                                {
                                                    StrValidation +="Pay frequency not availble or not assigned to the paygroup for respective employee";
                                                    lstSwipeCardview[dictionaryindex].IsValidate = false;
                                                }
                                                // Writing the combined text back means the record's
                                                // validationMessage now includes the messages from
                                                // this pass.
                                                daySwipes[subcnt].validationMessage = StrValidation;
                                                // recordCount counts swipes from 0, so the keys
                                                // follow employees, then days, then swipes within a
                                                // day. Example: two swipes on an employee's first
                                                // day and one on the second give keys 0, 1 and 2.
                                                dictionaryValidation.Add(recordCount, StrValidation);
                                                recordCount++;
                                            }
                                    }
                                        // The offset is dictionaryindex, which is 0-based. With a
                                        // base number of 100, the first view gets 100 and the
                                        // third gets 102.
                                        lstSwipeCardview[dictionaryindex].sDocNo = (Helper.GetIntValue(docNumber) +  dictionaryindex ).ToString();
                                   lstSwipeCardview[dictionaryindex].dFromDate = dDate;
                                   lstSwipeCardview[dictionaryindex].dToDate = dDate;
                                   lstSwipeCardview[dictionaryindex].iSwipeType = EntryType;
                                   lstSwipeCardview[dictionaryindex].iEmpId = EmployeeList[empin].iEmpId;
                                   lstSwipeCardview[dictionaryindex].iPayCode = PayPeriodId;
                                   lstSwipeCardview[dictionaryindex].iPayFrequencyPeriodId = payfreqid;
                                   // dDate is advanced on every day, with or without swipes, so it
                                   // always equals fromDate moved forward by the number of passes.
                                   dDate = FPayDate.GetNextDay(dDate);
                                    dictionaryindex = dictionaryindex + 1;
                                }
                            
                        }
                    }
                
            
        }
        #endregion
        #region paygroupwise
        else if (EntryType == 1)
   {
    // Entry type 1: within each pay group, one view per employee holds that employee's swipes for
    // every day of the pay group's clipped window. iDictIndex is the current view's index in the
    // list.
    int iDictIndex = 0;
    dictionaryValidation = new Dictionary<int, string>();
    int recordCount = 0;
    string StrValidation = string.Empty;
    string docNumber = objGeneralservices.GetDocumentNo(0, SwipeCardModel.DocumentNoFieldId);
    bool bvalidate = true;
    // Keeps the first record of each PayCode as the pay group's representative.
    List<ImportController.ImportSwipeCard> PayGroupList = importswipecardList
       .GroupBy(i => i.PayCode)
       .Select(g => g.First())
       .ToList();
    #region Employeewise
    for (int pgroupcnt = 0; pgroupcnt < PayGroupList.Count; pgroupcnt++)
     {
      // Only PayCodes above 0 are processed, so records whose PayCode lookup gave 0 or less get no
      // views and no messages.
      if (PayGroupList[pgroupcnt].PayCode > 0)
      {
       fromDate = Convert.ToInt32(minDate);
       toDate = Convert.ToInt32(maxDate);
       payfreqid = import.GetPayFrequencyPeriod(fromDate, toDate, PayGroupList[pgroupcnt].PayCode);
       List<int> startendDate = new PayFrequencyModel().GetPayFrequencyDates(payfreqid);
       int startDate = 0;
       int endDate = 0;
       if (startendDate.Count > 0)
       {
        startDate = startendDate[0];
        endDate = startendDate[1];
        if (fromDate < startDate)
        {
         fromDate = startDate;
        }
        if (toDate > endDate)
        {
         toDate = endDate;
        }
       }
       var diff = FPayDate.DateDiff(fromDate, toDate, Focus.HRMS.DS.DateInterval.Day, false);
       int tagcount = objpayrollservice.PagTagDetails(PayGroupList[pgroupcnt].PayCode).Count;
       // Here recordCount counts pay groups from 1 and feeds only the document number, so all
       // employees of one pay group share the same sDocNo.
       recordCount = recordCount + 1;
       // Employees are matched to the pay group through the PayCode of their first record in
       // EmployeeList.
       List<ImportController.ImportSwipeCard> TempEmployeeList = EmployeeList.Where(p => p.PayCode == PayGroupList[pgroupcnt].PayCode).ToList();
       for (int Empcnt = 0; Empcnt < TempEmployeeList.Count; Empcnt++)
       {
        if (TempEmployeeList[Empcnt].iEmpId != 0)
        {
         // Tags are loaded once per employee, as of the window's end date. Further down they stand
         // in for a swipe's own tags when those are null or contain "0".
         List<string> tagList = objpayrollservice.LoadTagDetails(TempEmployeeList[Empcnt].iEmpId, toDate, PayGroupList[pgroupcnt].PayCode);
         // listshift caches the employee's shift for each day of the window. It starts empty, so
         // the first day always triggers a load.
         Dictionary<long, int> listshift = new Dictionary<long, int>();
         lstSwipeCardview.Add(new SwipeCardView());
         dDate = fromDate;
         lstSwipeCardview[iDictIndex].IsValidate = true;
         List<long> PhList = new List<long>();
         PhList = model.PublicHolidaysList(TempEmployeeList[Empcnt].iEmpId, fromDate, toDate, 0, PayGroupList[pgroupcnt].PayCode);
         List<long> wList = new List<long>();
         wList = model.WeeklyOffList(TempEmployeeList[Empcnt].iEmpId, fromDate, toDate, 0, PayGroupList[pgroupcnt].PayCode);
         List<long> opList = new List<long>();
         opList = model.OptionalHolidaysList(TempEmployeeList[Empcnt].iEmpId, fromDate, toDate, 0, PayGroupList[pgroupcnt].PayCode, 0);
                    List<LeaveApplicationDS> LeaveApplicationDSList = objLeaveApplicationService.LeaveApplicationDetailsForDailyMultipleDays(TempEmployeeList[Empcnt].iEmpId, fromDate, toDate);
                    for (int dayscnt = 0; dayscnt < diff; dayscnt++)
         {
          //checking weekkoff availbilty
          bool weekoff = false;
          bool leave = false;
          bool publicholiday = false;
          bool optionalholiday = false;
          var daySwipes = importswipecardList.Where(p => p.iEmpId == TempEmployeeList[Empcnt].iEmpId && p.iDateIn == dDate).ToList();
          StrValidation = string.Empty;
          SwipeCardModel objswipecardmodel = new SwipeCardModel();
          // The whole window is reloaded whenever dDate is missing from the cache, so each day
          // without a shift entry causes its own GetShiftIdList call.
          if (!listshift.ContainsKey(dDate))
          {
           listshift = objswipecardmodel.GetShiftIdList(TempEmployeeList[Empcnt].iEmpId, fromDate, (int)toDate, iFullDayDuration);
          }
          // When dDate is absent, FirstOrDefault on the key/value pairs yields a default pair
          // whose Value is 0, and ShiftId 0 then fails the shift check below.
          int ShiftId = listshift.Where(x => x.Key == dDate).FirstOrDefault().Value;
          if (daySwipes.Count > 0)
          {
           for (int subcnt = 0; subcnt < daySwipes.Count; subcnt++)
           {
            StrValidation = string.Empty;
            StrValidation += daySwipes[subcnt].validationMessage;
            bvalidate = true;
            if (payfreqid != 0)
            {
             if (ShiftId != 0)
             {
              long iTimeIn = daySwipes[subcnt].iTimeIn;
              long iTimeOut = daySwipes[subcnt].iTimeOut;
              long iDateIn = daySwipes[subcnt].iDateIn;
              long iDateOut = daySwipes[subcnt].iDateOut;
              int iSwipecode = daySwipes[subcnt].iSwipecodeId;
              //cheking leave
              for (int dscnt = 0; dscnt < LeaveApplicationDSList.Count; dscnt++)
              {
               // This is the same first-match leave scan as in entry type 0, with the same
               // iHalfDay comparisons.
               leave = objSwipeCardService.IsLeave(LeaveApplicationDSList[dscnt], dDate, 0);
               publicholiday = objSwipeCardService.IsPublicHoliday(PhList, dDate);
               weekoff = objSwipeCardService.IsWeeklyOff(wList, dDate);
               optionalholiday = objSwipeCardService.IsOptionalHoliday(opList, dDate);
               LeaveApplicationDS leaveobj = LeaveApplicationDSList[dscnt];
               if (leave)
               {
                if (leaveobj.fDuration < 1)
                {
                 bvalidate = true;
                 break;
                }
                else if (leaveobj.iHalfDay == 1 && leaveobj.dToDate == dDate)
                {
                 bvalidate = true;
                 break;
                }
                else if (leaveobj.iHalfDay == 2 && leaveobj.dFromDate == dDate)
                {
                 bvalidate = true;
                 break;
                }
                else if (leaveobj.iHalfDay == 3 && (leaveobj.dFromDate == dDate || leaveobj.dToDate == dDate))
                {
                 bvalidate = true;
                 break;
                }
                break;
               }
              }
                if (lstSwipeCardview[iDictIndex].SwipeCard_DetailsViewList == null)
              {
               lstSwipeCardview[iDictIndex].SwipeCard_DetailsViewList = new List<SwipeCard_DetailsView>();
              }
              // isTagvalue becomes false when TagList is null or any entry is "0". In that case
              // the record's own TagList is replaced by the employee's loaded tags before the
              // detail row copies it. Example: ["5", "0"] is replaced, while ["5"] is kept.
              bool isTagvalue = true;
              if (daySwipes[subcnt].TagList != null)
              {
               daySwipes[subcnt].TagList.ForEach(p =>
              {
                if (p == "0")
                {
                 isTagvalue = false;
                }

              });
              }
              else
              {
               isTagvalue = false;
              }
              if (isTagvalue == false)
              {
               daySwipes[subcnt].TagList = tagList;
              }
              lstSwipeCardview[iDictIndex].SwipeCard_DetailsViewList.Add(new SwipeCard_DetailsView
              {
               iEmpId = Helper.GetStringValue(TempEmployeeList[Empcnt].iEmpId),
               iShiftId = ShiftId,
               dTimeIn = iTimeIn,
               dTimeOut = iTimeOut,
               dDateIn = iDateIn,
               dDateOut = iDateOut,
               iTagList = daySwipes[subcnt].TagList,
               isImportValidate = bvalidate,
               iSwipeCodeId = iSwipecode.ToString()
              });
              lstSwipeCardview[iDictIndex].SwipeCard_DetailsViewList[lstSwipeCardview[iDictIndex].SwipeCard_DetailsViewList.Count - 1].isImportValidate = bvalidate;

             }
             else
             {
              StrValidation += Strings.HRMS.ValidationMessages.ShiftisnotAssignedforthisDate;
              lstSwipeCardview[iDictIndex].IsValidate = false;
             }
            }
            else
            {
             StrValidation += "Pay frequency not availble or not assigned to the paygroup for respective employee";
             lstSwipeCardview[iDictIndex].IsValidate = false;
            }
            daySwipes[subcnt].validationMessage = StrValidation;
            // One key per swipe, counted from 0, so every swipe of a day keeps its own message.
            dictionaryValidation.Add(iterator, StrValidation);
            iterator = iterator + 1;

           }
          }
          // dDate advances even on days with no swipes, so the loop covers exactly diff days from
          // fromDate.
          dDate = FPayDate.GetNextDay(dDate);
         }
                    // With a base of 100, every employee view of the first pay group gets 101 and
                    // every one of the second gets 102, because recordCount changes per pay group,
                    // not per employee.
                    lstSwipeCardview[iDictIndex].sDocNo = (Helper.GetIntValue(docNumber) + recordCount).ToString();
                    // Unlike entry types 0 and 2, this view spans the whole clipped window rather
                    // than a single day.
                    lstSwipeCardview[iDictIndex].dFromDate = fromDate;
       lstSwipeCardview[iDictIndex].dToDate = toDate;
       lstSwipeCardview[iDictIndex].iSwipeType = EntryType;
       lstSwipeCardview[iDictIndex].iEmpId = TempEmployeeList[Empcnt].iEmpId;
       lstSwipeCardview[iDictIndex].iPayCode = PayGroupList[pgroupcnt].PayCode;
       lstSwipeCardview[iDictIndex].iPayFrequencyPeriodId = payfreqid;
       iDictIndex = iDictIndex + 1;
        }
       }
      }
     }
   }
   #endregion
   #endregion
   #region Dategroupwise
   else if (EntryType == 2)
   {
    // Entry type 2: for each pay group, one view per day of its clipped window is shared by all of
    // that pay group's employees. recordCount is the 1-based count of views, so recordCount - 1
    // indexes the current view.
    dictionaryValidation = new Dictionary<int, string>();
    int recordCount = 0;
    bool bvalidate = true;
    string StrValidation = string.Empty;
    // Groups by PayCode alone, as employees are filtered and the save groups its day cards, so
    // records of one PayCode in two frequency periods give each day view once.
    List<ImportController.ImportSwipeCard> PayGroupList = importswipecardList
       .GroupBy(i => i.PayCode)
       .Select(g => g.First())
       .ToList();

    string docNumber = objGeneralservices.GetDocumentNo(0, SwipeCardModel.DocumentNoFieldId);
    bool leave = false;
    // iterdate numbers both swipe entries and employee-days with no swipe. Unlike the other
    // branches, this dictionary therefore also has entries for employees with no swipe on a given
    // day.
    int iterdate = 0;
    #region Employeewise
    for (int pgroupcnt = 0; pgroupcnt < PayGroupList.Count; pgroupcnt++)
    {
     if (PayGroupList[pgroupcnt].PayCode > 0)
     {
      fromDate = Convert.ToInt32(minDate);
      toDate = Convert.ToInt32(maxDate);
      payfreqid = import.GetPayFrequencyPeriod(fromDate, toDate, PayGroupList[pgroupcnt].PayCode);
      List<int> startendDate = new PayFrequencyModel().GetPayFrequencyDates(payfreqid);
      int startDate = 0;
      int endDate = 0;
      if (startendDate.Count > 0)
      {
       startDate = startendDate[0];
       endDate = startendDate[1];
       if (fromDate < startDate)
       {
        fromDate = startDate;
       }
       if (toDate > endDate)
       {
        toDate = endDate;
       }
      }
      var diff = FPayDate.DateDiff(fromDate, toDate, Focus.HRMS.DS.DateInterval.Day, false);
      int tagcount = objpayrollservice.PagTagDetails(PayGroupList[pgroupcnt].PayCode).Count;
                dDate = fromDate;
                var tempDate = FPayDate.IntToDate(dDate);
                for (int dayscnt = 0; dayscnt < diff; dayscnt++)
      {
       leave = false;
       lstSwipeCardview.Add(new SwipeCardView());
       lstSwipeCardview[recordCount].IsValidate = true;
       recordCount = recordCount + 1;
       // The employee list is recomputed on every day and gives the same result each time, since
       // EmployeeList does not change.
       List<ImportController.ImportSwipeCard> TempEmployeeList = EmployeeList.Where(p => p.PayCode == PayGroupList[pgroupcnt].PayCode).ToList();
       for (int Empcnt = 0; Empcnt < TempEmployeeList.Count; Empcnt++)
       {
        // daySwipes is computed before the iEmpId check, but an employee with id 0 still adds
        // neither rows nor dictionary entries.
        var daySwipes = importswipecardList.Where(p => p.iEmpId == TempEmployeeList[Empcnt].iEmpId && p.iDateIn == dDate).ToList();
        if (TempEmployeeList[Empcnt].iEmpId != 0)
        {
         //checking leave
         List<LeaveApplicationDS> LeaveApplicationDSList = objLeaveApplicationService.LeaveApplicationDetailsForDailyMultipleDays(TempEmployeeList[Empcnt].iEmpId, fromDate, toDate);
         List<long> PhList = new List<long>();
         PhList = model.PublicHolidaysList(TempEmployeeList[Empcnt].iEmpId, dDate, dDate, 0, PayGroupList[pgroupcnt].PayCode);
         List<long> wList = new List<long>();
         wList = model.WeeklyOffList(TempEmployeeList[Empcnt].iEmpId, dDate, dDate, 0, PayGroupList[pgroupcnt].PayCode);
         if (daySwipes.Count > 0)
         {
          for (int subcnt = 0; subcnt < daySwipes.Count; subcnt++)
          {
           StrValidation = string.Empty;
           StrValidation += daySwipes[subcnt].validationMessage;
           bvalidate = true;
           int ShiftId = model.GetShiftId(TempEmployeeList[Empcnt].iEmpId, dDate);
           if (payfreqid != 0)
           {
            if (ShiftId != 0)
            {
             long iTimeIn = daySwipes[subcnt].iTimeIn;
             long iTimeOut = daySwipes[subcnt].iTimeOut;
             long iDateIn = daySwipes[subcnt].iDateIn;
             long iDateOut = daySwipes[subcnt].iDateOut;
             int iSwipecode = daySwipes[subcnt].iSwipecodeId;
             int iEmpId = daySwipes[subcnt].iEmpId;
             //cheking leave
             for (int dscnt = 0; dscnt < LeaveApplicationDSList.Count; dscnt++)
             {
              leave = objSwipeCardService.IsLeave(LeaveApplicationDSList[dscnt], dDate, 0);
              LeaveApplicationDS leaveobj = LeaveApplicationDSList[dscnt];
              if (leave)
              {
               if (leaveobj.fDuration < 1)
               {
                bvalidate = true;
                break;
               }
               else if (leaveobj.iHalfDay == 1 && leaveobj.dToDate == dDate)
               {
                bvalidate = true;
                break;
               }
               else if (leaveobj.iHalfDay == 2 && leaveobj.dFromDate == dDate)
               {
                bvalidate = true;
                break;
               }
               else if (leaveobj.iHalfDay == 3 && (leaveobj.dFromDate == dDate || leaveobj.dToDate == dDate))
               {
                bvalidate = true;
                break;
               }
               break;
              }
             }
             if (lstSwipeCardview[recordCount - 1].SwipeCard_DetailsViewList == null)
             {
              lstSwipeCardview[recordCount - 1].SwipeCard_DetailsViewList = new List<SwipeCard_DetailsView>();
             }
             lstSwipeCardview[recordCount - 1].SwipeCard_DetailsViewList.Add(new SwipeCard_DetailsView
             {
              iEmpId = Helper.GetStringValue(TempEmployeeList[Empcnt].iEmpId),
              iShiftId = ShiftId,
              dTimeIn = iTimeIn,
              dTimeOut = iTimeOut,
              dDateIn = iDateIn,
              dDateOut = iDateOut,
              iTagList = daySwipes[subcnt].TagList,
              isImportValidate = bvalidate,
              iSwipeCodeId = iSwipecode.ToString()
             });
             lstSwipeCardview[recordCount - 1].SwipeCard_DetailsViewList[lstSwipeCardview[recordCount - 1].SwipeCard_DetailsViewList.Count - 1].isImportValidate = bvalidate;
            }
            else
            {
             StrValidation += Strings.HRMS.ValidationMessages.ShiftisnotAssignedforthisDate;
             lstSwipeCardview[recordCount - 1].IsValidate = false;
            }
           }
           else
           {
            StrValidation += "Pay frequency not availble or not assigned to the paygroup for respective employee";
            lstSwipeCardview[recordCount - 1].IsValidate = false;
           }
           daySwipes[subcnt].validationMessage = StrValidation;
           // Only non-empty messages get the suffix ":" plus iEmpId, "|" and iDateIn. Empty
           // strings mark swipes that passed. The suffix is added after the write-back, so only
           // the dictionary copy carries it. Example: message M for employee 7 becomes "M:7|"
           // followed by the date number.
           if (!string.IsNullOrEmpty(StrValidation))
           {
            StrValidation = StrValidation + ":" + TempEmployeeList[Empcnt].iEmpId + "|" + daySwipes[subcnt].iDateIn.ToString();
           }
           dictionaryValidation.Add(iterdate, StrValidation);
           iterdate++;
          }
         }
         else
         {
          // With no swipe on this day, an employee who has a shift gets a placeholder detail row
          // with zero in and out times, dDate as both dates and an empty tag list. Without a
          // shift, the view is marked invalid and a message is recorded. No pay-frequency check is
          // made on this path.
          StrValidation = "";
          long tempintime = 0;
          long tempoutTime = 0;
          long tempDateIn = dDate;
          long tempOutDate = dDate;
          bvalidate = true;
          int ShiftId = model.GetShiftId(TempEmployeeList[Empcnt].iEmpId, dDate);

          if (ShiftId > 0)
          {
           List<string> tagslist = new List<string>();
           bool weekoffbln = model.IsWeeklyOff(TempEmployeeList[Empcnt].iEmpId, dDate, wList);
           bool publicholidaybln = model.IsPublicHoliday(TempEmployeeList[Empcnt].iEmpId, dDate, PhList);
           if (weekoffbln || publicholidaybln)
           {
            tempintime = 0;
            tempoutTime = 0;
            long prevDay = FPayDate.GetPreviousDay(dDate);
           }
           if (lstSwipeCardview[recordCount - 1].SwipeCard_DetailsViewList == null)
           {
            lstSwipeCardview[recordCount - 1].SwipeCard_DetailsViewList = new List<SwipeCard_DetailsView>();
           }
           lstSwipeCardview[recordCount - 1].SwipeCard_DetailsViewList.Add(new SwipeCard_DetailsView
           {
            iEmpId = Helper.GetStringValue(TempEmployeeList[Empcnt].iEmpId),
            iShiftId = ShiftId,
            dTimeIn = tempintime,
            dTimeOut = tempoutTime,
            dDateIn = tempDateIn,
            dDateOut = tempOutDate,
            iTagList = tagslist,
            isImportValidate = bvalidate,
           });
          }
          else
          {
           StrValidation += Strings.HRMS.ValidationMessages.ShiftisnotAssignedforthisDate;
           lstSwipeCardview[recordCount - 1].IsValidate = false;
          }
          // Here the suffix uses tempDateIn, which holds dDate.
          if (!string.IsNullOrEmpty(StrValidation))
          {
           StrValidation = StrValidation + ":" + TempEmployeeList[Empcnt].iEmpId + "|" + tempDateIn.ToString();
          }
          // The entry is recorded even when the message is empty, so every employee without a
          // swipe on a day still takes one key.
          dictionaryValidation.Add(iterdate, StrValidation);
          iterdate++;
         }
        }
       }
       // The number is the base plus the 1-based recordCount. With base 100, the first day view of
       // the first pay group gets 101, and the count continues through later pay groups.
       lstSwipeCardview[recordCount - 1].sDocNo = (Helper.GetIntValue(docNumber) + recordCount).ToString();
       // Each view covers one day and sets no iEmpId, since it holds rows for several employees.
       lstSwipeCardview[recordCount - 1].dFromDate = dDate;
       lstSwipeCardview[recordCount - 1].dToDate = dDate;
       lstSwipeCardview[recordCount - 1].iSwipeType = EntryType;
       lstSwipeCardview[recordCount - 1].iPayCode = PayGroupList[pgroupcnt].PayCode;
       lstSwipeCardview[recordCount - 1].iPayFrequencyPeriodId = payfreqid;

       // The day moves forward after all of the pay group's employees have been handled for the
       // current date.
       dDate = FPayDate.GetNextDay(dDate);
      }
     }
    }

    #endregion
   }
   #endregion
   #region both
   else if (EntryType == 3)
   {
    // Entry type 3 builds one view per pay group covering the clipped window, holding all
    // employees and days. Any exception is thrown on, as in the other entry types.
    try
          {
                    dictionaryValidation = new Dictionary<int, string>();
                    int recordCount = 0;
                    bool bvalidate = true;
                    string StrValidation = string.Empty;

                    // Pay groups are taken from the first record of each PayCode, as in entry
                    // types 1 and 2.
                    List<ImportController.ImportSwipeCard> PayGroupList = importswipecardList
                       .GroupBy(i => i.PayCode)
                       .Select(g => g.First())
                       .ToList();
                    bool leave = false;
                    int iterdate = 0;
                    #region Employeewise
                    for (int pgroupcnt = 0; pgroupcnt < PayGroupList.Count; pgroupcnt++)
                    {
                        if (PayGroupList[pgroupcnt].PayCode > 0)
                        {
                            fromDate = Convert.ToInt32(minDate);
                            toDate = Convert.ToInt32(maxDate);
                            payfreqid = import.GetPayFrequencyPeriod(fromDate, toDate, PayGroupList[pgroupcnt].PayCode);
                            List<int> startendDate = new PayFrequencyModel().GetPayFrequencyDates(payfreqid);
                            int startDate = 0;
                            int endDate = 0;
                            if (startendDate.Count > 0)
                            {
                                startDate = startendDate[0];
                                endDate = startendDate[1];
                                if (fromDate < startDate)
                                {
                                    fromDate = startDate;
                                }
                                if (toDate > endDate)
                                {
                                    toDate = endDate;
                                }
                            }
                            var diff = FPayDate.DateDiff(fromDate, toDate, Focus.HRMS.DS.DateInterval.Day, false);
                            int tagcount = objpayrollservice.PagTagDetails(PayGroupList[pgroupcnt].PayCode).Count;
                                dDate = fromDate;
                                // The base number is requested again for each pay group, and the
                                // offset added to it is that pay group's 1-based position,
                                // recordCount.
                                string docNumber = objGeneralservices.GetDocumentNo(0, SwipeCardModel.DocumentNoFieldId);
                                // The view is created before the employee loop, so it exists even
                                // when no employee of the pay group has a passing swipe.
                                lstSwipeCardview.Add(new SwipeCardView());
                                lstSwipeCardview[recordCount].IsValidate = true;
                                recordCount = recordCount + 1;
                                List<ImportController.ImportSwipeCard> TempEmployeeList = EmployeeList.Where(p => p.PayCode == PayGroupList[pgroupcnt].PayCode).ToList();
                                for (int Empcnt = 0; Empcnt < TempEmployeeList.Count; Empcnt++)
                                {
                                    if (TempEmployeeList[Empcnt].iEmpId != 0)
                                    {
                                        // dDate is reset for each employee because the day loop
                                        // leaves it past the end of the window.
                                        dDate = fromDate;
                                        List<LeaveApplicationDS> LeaveApplicationDSList = objLeaveApplicationService.LeaveApplicationDetailsForDailyMultipleDays(TempEmployeeList[Empcnt].iEmpId, fromDate, toDate);
                                        for (int dayscnt = 0; dayscnt < diff; dayscnt++)
                                        {
                                            //checking leave
                                            bool PublicHoliday = false;
                                            bool Weekoff = false;
                                            bool optionalholiday = false;
                                            leave = false;
                                            List<long> PhList = new List<long>();
                                            PhList = model.PublicHolidaysList(TempEmployeeList[Empcnt].iEmpId, dDate, dDate, 0, PayGroupList[pgroupcnt].PayCode);
                                            List<long> wList = new List<long>();
                                            wList = model.WeeklyOffList(TempEmployeeList[Empcnt].iEmpId, dDate, dDate, 0, PayGroupList[pgroupcnt].PayCode);
                                            var daySwipes = importswipecardList.Where(p => p.iEmpId == TempEmployeeList[Empcnt].iEmpId && p.iDateIn == dDate).ToList();
                                            // Days without swipes add nothing in this branch: no
                                            // rows and no dictionary entries.
                                            if (daySwipes.Count > 0)
                                            {
                                                for (int subcnt = 0; subcnt < daySwipes.Count; subcnt++)
                                                {
                                                    StrValidation = string.Empty;
                                                    StrValidation += daySwipes[subcnt].validationMessage;
                                                    bvalidate = true;
                                                    int ShiftId = model.GetShiftId(TempEmployeeList[Empcnt].iEmpId, dDate);
                                                    if (payfreqid != 0)
                                                    {
                                                        if (ShiftId != 0)
                                                        {
                                                            long iTimeIn = daySwipes[subcnt].iTimeIn;
                                                            long iTimeOut = daySwipes[subcnt].iTimeOut;
                                                            long iDateIn = daySwipes[subcnt].iDateIn;
                                                            long iDateOut = daySwipes[subcnt].iDateOut;
                                                            int iSwipecode = daySwipes[subcnt].iSwipecodeId;
                                                            //cheking leave
                                                            for (int dscnt = 0; dscnt < LeaveApplicationDSList.Count; dscnt++)
                                                            {
                                                                leave = objSwipeCardService.IsLeave(LeaveApplicationDSList[dscnt], dDate, 0);
                                                                LeaveApplicationDS leaveobj = LeaveApplicationDSList[dscnt];
                                                                if (leave)
                                                                {
                                                                    if (leaveobj.fDuration < 1)
                                                                    {
                                                                        bvalidate = true;
                                                                        break;
                                                                    }
                                                                    else if (leaveobj.iHalfDay == 1 && leaveobj.dToDate == dDate)
                                                                    {
                                                                        bvalidate = true;
                                                                        break;
                                                                    }
                                                                    else if (leaveobj.iHalfDay == 2 && leaveobj.dFromDate == dDate)
                                                                    {
                                                                        bvalidate = true;
                                                                        break;
                                                                    }
                                                                    else if (leaveobj.iHalfDay == 3 && (leaveobj.dFromDate == dDate || leaveobj.dToDate == dDate))
                                                                    {
                                                                        bvalidate = true;
                                                                        break;
                                                                    }
                                                                    break;
                                                                }
                                                            }
                                                            lstSwipeCardview[recordCount - 1].SwipeCard_DetailsViewList.Add(new SwipeCard_DetailsView
                                                            {
                                                                iEmpId = Helper.GetStringValue(TempEmployeeList[Empcnt].iEmpId),
                                                                iShiftId = ShiftId,
                                                                dTimeIn = iTimeIn,
                                                                dTimeOut = iTimeOut,
                                                                dDateIn = iDateIn,
                                                                dDateOut = iDateOut,
                                                                iTagList = daySwipes[subcnt].TagList,
                                                                isImportValidate = bvalidate,
                                                                iSwipeCodeId = iSwipecode.ToString()
                                                            });
                                                            lstSwipeCardview[recordCount - 1].SwipeCard_DetailsViewList[lstSwipeCardview[recordCount - 1].SwipeCard_DetailsViewList.Count - 1].isImportValidate = bvalidate;

                                                        }
                                                        else
                                                        {
                                                            // In this branch the shift message also carries the
                                                            // swipe's day, converted by FPayDate.IntToDate and
                                                            // formatted as dd/MM/yyyy after two spaces.
                                                            var tempDate = FPayDate.IntToDate(daySwipes[subcnt].iDateIn);
                                                            string day = string.Format("{0:dd/MM/yyyy}", tempDate);
                                                            StrValidation = StrValidation + Strings.HRMS.ValidationMessages.ShiftisnotAssignedforthisDate + "  " + day;
                                                            lstSwipeCardview[recordCount - 1].IsValidate = false;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        StrValidation += "Pay frequency not availble or not assigned to the paygroup for respective employee";
                                                        lstSwipeCardview[recordCount - 1].IsValidate = false;
                                                    }
                                                    daySwipes[subcnt].validationMessage = StrValidation;

                                                    if (!string.IsNullOrEmpty(StrValidation))
                                                    {
                                                        // The same ":" employee "|" date suffix as in entry
                                                        // type 2, added only to the dictionary copy.
                                                        StrValidation = StrValidation + ":" + TempEmployeeList[Empcnt].iEmpId + "|" + daySwipes[subcnt].iDateIn.ToString();
                                                    }
                                                    dictionaryValidation.Add(iterdate, StrValidation);
                                                    iterdate++;
                                                }
                                            }
                                            dDate = FPayDate.GetNextDay(dDate);
                                        }
                                    }
                                }

                                // Since docNumber is read during this pay group's pass, a base of
                                // 100 gives the first pay group's view 101. The second gets 102 if
                                // the base is unchanged.
                                lstSwipeCardview[recordCount - 1].sDocNo = (Helper.GetIntValue(docNumber) + recordCount).ToString();
                                // The view spans the clipped window and, as in entry type 2, sets
                                // no iEmpId because it holds every employee of the pay group.
                                lstSwipeCardview[recordCount - 1].dFromDate = fromDate;
                                lstSwipeCardview[recordCount - 1].dToDate = toDate;
                                lstSwipeCardview[recordCount - 1].iSwipeType = EntryType;
                                lstSwipeCardview[recordCount - 1].iPayCode = PayGroupList[pgroupcnt].PayCode;
                                lstSwipeCardview[recordCount - 1].iPayFrequencyPeriodId = payfreqid;
                            
                        }
                    }
                    recordCount = 0;
                    #endregion

                }
                catch (Exception)
                {
                    throw;
                }
   }
   #endregion
   // Keys are 0-based per record in every entry type. Any other entry type returns an empty
   // dictionary.
   return dictionaryValidation;
  }
 }
}
