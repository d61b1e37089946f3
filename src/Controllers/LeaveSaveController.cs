/*
 * Imports leave for one employee by turning a per-component day count into consecutive date ranges
 * and saving one leave application per range. First it reads each requested component's leave
 * settings with a SQL query, then walks forward from the start date, giving each component its
 * days in turn and skipping weekly offs or public holidays where the settings say so. For each
 * range it builds form-load name/value pairs, checks for existing leave on those dates, checks the
 * available balance, and runs model validation. Saving happens only after every range has been
 * checked and no error has been collected. The result is a list of (id, message) tuples, where
 * saved records carry the save result with an empty message.
 */
using HrmsApi.Models;
using Focus.HRMS.DS;
using Focus.HRMS.Service;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.UI.Models;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.DS.Service;
using System.Web.UI;
using Focus.Common.DataStructs;
using System.Web.Http;
using System.Web.Http.ModelBinding;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Net.Http.Headers;
using System.Web.Script.Serialization;
using Focus.HRMS.UI.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HrmsApi.Controllers
{
    public class LeaveSaveController : BaseController
    {
        [HttpPost]
        public List<Tuple<int, string>> LeaveSave(Leaves leaves)
        {
            // The same list carries both errors and success results, and its count is checked
            // throughout the method, so any entry added early stops later ranges from being loaded
            // or saved.
            List<Tuple<int, string>> errorinsert = new List<Tuple<int, string>>();
            try
            {
            IGeneralService _generalService = Factory.GetObject<IGeneralService>("GeneralService");
            ILeaveApplicationService _LeaveApplicationService = Focus.HRMS.Infrastructure.Factory.GetObject<ILeaveApplicationService>(
            "LeaveApplicationService");
            ILeaveApplicationRepository _LeaveApplicationRepository = Focus.HRMS.Infrastructure.Factory.GetObject<ILeaveApplicationRepository>(
            "LeaveApplicationRepository");
            IEmployeeRepository _EmployeeRepository = Focus.HRMS.Infrastructure.Factory.GetObject<IEmployeeRepository>(
            "EmployeeRepository");
            IPayFrequency_PeriodRepository _PayFrequency_PeriodRepository = Factory.GetObject<IPayFrequency_PeriodRepository>(
            "PayFrequency_PeriodRepository");
            List<LeaveApplicationView> request_lstLeaveApplicationView = new List<LeaveApplicationView>();
            LeaveApplicationModel leaveApplication = new LeaveApplicationModel();
            int payrollCalculationDetailsId = 0;
            List<Int64> weeklyOffs = new List<Int64>();
            List<Int64> publicHoliday = new List<Int64>();
            List<Int32> paydates = new List<Int32>();
            int dateofApplication = Date.DateToInt(leaves.Date);
            string doa = dateofApplication.ToString();
            List<ValueNamePair> lstLeaveGroup = new List<ValueNamePair>();
            List<Leaves> lstLeavesDates = new List<Leaves>();
            Int64 dtRevision = 0;
            // The query selects the pay group revision and leave-detail revision in effect on or
            // before the start date ({1}). It also picks the employee revision dated on or before
            // that day, falling back to the earliest revision when none qualifies.
            var strQuery = @"select LD.iComponentId,LD.iLeaveDetailsId,LD.iExcludeWeeklyOffs,LD.iExcludePublicHolidays,E.iPayGroup,E.dDateofJoining from muPay_Employee E
                                                        join cPay_PayGroup PG on PG.iPayGroupId=E.iPayGroup  
                                                        inner JOIN cPay_PayGroup_Details PGD on  PGD.iPayGroupId=PG.iPayGroupId  and  PGD.dDateofRevision = (SELECT MAX(dDateofRevision) FROM cPay_PayGroup_Details gd1 WHERE gd1.iPayGroupId = PGD.iPayGroupId  and gd1.dDateofRevision <= {1} ) 
                                                        INNER JOIN cPay_Leave L ON  L.iTemplateId =  PGD.iLeaveId                               
                                                        INNER JOIN cPay_Leave_Details LD ON LD.iComponentId in({2}) and LD.iTemplateId = L.iTemplateId  and LD.dDateOfRevision=(SELECT MAX(dDateOfRevision) FROM cPay_Leave_Details A WHERE A.iTemplateId = L.iTemplateId and A.iComponentId in ({2}) and dDateOfRevision <= {1} )								
                                                                 where E.iMasterId={0} and E.iRevisionId = isnull((SELECT MAX(iRevisionId) FROM muPay_Employee E1 WHERE E1.iMasterId = {0} and isnull(E1.iRevisionDate, 0) <= {1}),
                                                                     (SELECT MIN(iRevisionId) FROM muPay_Employee E2 WHERE E2.iMasterId = {0}))";

            long empIdValue;
            long fromDateValue;
            // TryParse leaves the value at 0 for unparseable text, so a bad EmpId or FromDate
            // becomes 0 in the query rather than throwing.
            long.TryParse(leaves.EmpId, out empIdValue);
            long.TryParse(leaves.FromDate, out fromDateValue);
            // The component ids are the request dictionary keys joined with commas; keys 3 and 7
            // produce "in(3,7)" in both IN clauses.
            string query = string.Format(strQuery, empIdValue, fromDateValue, string.Join(",", leaves.Components.Keys));


            lstLeaveGroup = _LeaveApplicationRepository.GetLeaveGroupDetails(query);
            if (lstLeaveGroup.Count() > 0)
            {
                // Only the first row's fourth value is read, and it is used as the earliest date
                // the leave may start.
                dtRevision = Convert.ToInt64(lstLeaveGroup[0].Value4);
            }
            // When that date is later than the requested start, the start moves forward to it, so
            // no range begins before it.
            if (dtRevision > Convert.ToInt64(leaves.FromDate))
            {
                leaves.FromDate = dtRevision.ToString();
            }

            // Each returned row is one component, and the components are laid out back to back in
            // row order, each starting where the previous one ended.
            for (int k = 0; k < lstLeaveGroup.Count(); k++)
            {
                int i = 0;
                // leaveDetails holds the requested count for this row's component; the code
                // assumes each returned component id is one of the request keys.
                List<KeyValuePair<int, float>> leaveDetails = leaves.Components.Where(x => x.Key == Convert.ToInt32(lstLeaveGroup[k].Id)).ToList();

                List<ValueNamePair> model = lstLeaveGroup.Where(x => x.Id == leaveDetails[0].Key.ToString()).ToList();
                leaves.LeaveType = model[0].Value;
                // The pay period is looked up again for the current FromDate, which has moved past
                // earlier components, so each component is checked against the period containing
                // its own start.
                paydates = _PayFrequency_PeriodRepository.GetPayFrequencyID(Convert.ToInt32(new AirticketEncashController().GetPayFRequencyId(Convert.ToInt32(leaves.EmpId), Convert.ToInt64(leaves.FromDate), 0)), Convert.ToInt64(leaves.FromDate));
                // A range starts as a single day, with ToDate equal to FromDate, and is then
                // stretched forward by the loop below.
                leaves.ToDate = leaves.FromDate;
                int count = 0;
                // The period length is the day difference between pay dates 1 and 2.
                float DateDiff = FPayDate.DateDiff(paydates[1], paydates[2], DateInterval.Day,false);
                // The sum covers every requested component, not just this one, so a request of 4
                // and 3 days is refused when the period holds fewer than 7 days.
                float sum = leaves.Components.Sum(x => x.Value);
                if (sum > DateDiff)
                {
                    // Id 0 marks an error that belongs to no particular component.
                    errorinsert.Add(new Tuple<int, string>(0, "Leaves are more than selected month working days"));
                    return errorinsert;
                }
                // Value1 and Value2 are read as the exclude-weekly-offs and
                // exclude-public-holidays flags; only when one is set does the range need a
                // day-by-day walk.
                if (Helper.GetBoolValue(model[0].Value1) || Helper.GetBoolValue(model[0].Value2))
                {

                    // i counts only leave days actually given, so excluded days lengthen the range
                    // without using up the requested count. The count is converted with
                    // Convert.ToInt64, which rounds to the nearest whole number, so 2.5 becomes 2.
                    while (i < Convert.ToInt64(leaveDetails[0].Value))
                    {
                        Int64 FromDate = Convert.ToInt64(leaves.FromDate);
                        Int64 ToDate = Convert.ToInt64(leaves.ToDate);
                        int iComponentId = Convert.ToInt32(model[0].Value3);
                        int EmpId = Convert.ToInt32(leaves.EmpId);
                        // Each pass asks for off days on the single day ToDate; a list is fetched
                        // only when its flag is set, and otherwise an empty list stands in.
                        weeklyOffs = Helper.GetBoolValue(model[0].Value1) ? _EmployeeRepository.getWeeklyOffs(EmpId, ToDate, ToDate, payrollCalculationDetailsId, iComponentId, 0, null) : new List<long>();
                        publicHoliday = Helper.GetBoolValue(model[0].Value2) ? _EmployeeRepository.getPublicHolidays(EmpId, ToDate, ToDate, payrollCalculationDetailsId, iComponentId, 0, null) : new List<long>();
                        if (weeklyOffs.Count() > 0 && publicHoliday.Count() > 0)
                        {
                            // The first returned off day is compared with FromDate, which can only
                            // match while the range is still one day long. A match moves the start
                            // itself forward a day instead of placing the off day inside the
                            // range.
                            if ((weeklyOffs[0] == FromDate))
                            {
                                leaves.FromDate = FPayDate.GetNextDay(FromDate).ToString();
                                leaves.ToDate = leaves.FromDate;
                                count++;
                            }
                            else
                            {
                                // An off day after the start is kept inside the range: ToDate
                                // moves on, but i is not incremented.
                                leaves.ToDate = FPayDate.GetNextDay(ToDate).ToString();
                            }
                        }
                        else if (weeklyOffs.Count() > 0)
                        {
                            if ((weeklyOffs[0] == FromDate))
                            {
                                leaves.FromDate = FPayDate.GetNextDay(FromDate).ToString();
                                leaves.ToDate = leaves.FromDate;
                                count++;
                            }
                            else
                            {
                                leaves.ToDate = FPayDate.GetNextDay(ToDate).ToString();
                            }
                        }
                        else if (publicHoliday.Count() > 0)
                        {
                            if ((publicHoliday[0] == FromDate))
                            {
                                leaves.FromDate = FPayDate.GetNextDay(FromDate).ToString();
                                leaves.ToDate = leaves.FromDate;
                                count++;
                            }
                            else
                            {
                                leaves.ToDate = FPayDate.GetNextDay(ToDate).ToString();
                            }
                        }
                        else
                        {
                            // A normal working day is used as leave, so the range grows by one day
                            // and i goes up. Example: a start on day 1, 3 days requested and an
                            // off day on day 3 give day 1, then day 2, then day 3 skipped, then
                            // day 4, leaving ToDate at 5.
                            leaves.ToDate = FPayDate.GetNextDay(ToDate).ToString();
                            i++;
                        }
                    }
                    // The loop always leaves ToDate one day past the last day given, so it steps
                    // back; in the example the range becomes day 1 to day 4.
                    leaves.ToDate = FPayDate.GetPreviousDay(Convert.ToInt64(leaves.ToDate)).ToString();


                }
                else
                {
                    // Without exclusions the range is a plain calendar span: a start on day 10
                    // with 3 days ends on day 12, since the count minus one is added.
                    leaves.ToDate = FPayDate.DateToInt(FPayDate.IntToDate(Convert.ToInt64(leaves.FromDate)).Value.AddDays(Convert.ToInt64(leaveDetails[0].Value) - 1)).ToString();
                }
                // A range running past the period end (pay date 2) stops the whole import,
                // reporting the component id of the row that overflowed.
                if (Convert.ToInt64(leaves.ToDate) > paydates[2])
                {
                    errorinsert.Add(new Tuple<int, string>(Convert.ToInt32(lstLeaveGroup[k].Id), "Leaves are more than the working days because weekoff's and public holidays are excludeed from leaves"));
                    return errorinsert;
                }
                Leaves leavereqest = new Leaves();
                leavereqest.FromDate = leaves.FromDate;
                leavereqest.ToDate = leaves.ToDate;
                leavereqest.LeaveType = leaves.LeaveType;
                leavereqest.componentId = leaveDetails[0].Key;
                leavereqest.NoOfLeaves = leaveDetails[0].Value;
                lstLeavesDates.Add(leavereqest);
                // The next component starts the day after this range ends, so the ranges never
                // overlap.
                leaves.FromDate = FPayDate.GetNextDay(Convert.ToInt64(leaves.ToDate)).ToString();
            }
            // Second pass: each computed range becomes one leave application, checked in the order
            // the ranges were built.
            for (int iLeaveIndex = 0; iLeaveIndex < lstLeavesDates.Count(); iLeaveIndex++)
            {
                // A document number is fetched on every pass, but only the first range uses it as
                // given.
                string sDocNo = _generalService.GetDocumentNo(0, LeaveApplicationModel.DocumentNoFieldId);
                List<ValueNamePair> vNameFormLoad = new List<ValueNamePair>();
                vNameFormLoad.Add(new ValueNamePair() { Name = "iEmpId", Value = leaves.EmpId });
                vNameFormLoad.Add(new ValueNamePair() { Name = "dDate", Value = doa });
                vNameFormLoad.Add(new ValueNamePair() { Name = "dFromDate", Value = lstLeavesDates[iLeaveIndex].FromDate });
                vNameFormLoad.Add(new ValueNamePair() { Name = "dToDate", Value = lstLeavesDates[iLeaveIndex].ToDate });
                vNameFormLoad.Add(new ValueNamePair() { Name = "iHalfDay", Value = "0" });
                vNameFormLoad.Add(new ValueNamePair() { Name = "LayoutId", Value = "11" });
                vNameFormLoad.Add(new ValueNamePair() { Name = "ScreenId", Value = "13" });
                vNameFormLoad.Add(new ValueNamePair() { Name = "RecordId", Value = "0" });
                vNameFormLoad.Add(new ValueNamePair() { Name = "iIsAnnualLeave", Value = "0" });
                if (iLeaveIndex == 0)
                {
                    vNameFormLoad.Add(new ValueNamePair() { Name = "sDocNo", Value = sDocNo });
                }
                else
                {
                    // Later ranges add their index to the fetched number, so fetched "105" at
                    // index 2 gives "107". Non-numeric text throws here and ends in the catch
                    // block.
                    sDocNo = (Convert.ToInt32(sDocNo) + iLeaveIndex).ToString();
                    vNameFormLoad.Add(new ValueNamePair() { Name = "sDocNo", Value = sDocNo });
                }

                vNameFormLoad.Add(new ValueNamePair() { Name = "iLeaveGroupType", Value = lstLeavesDates[iLeaveIndex].LeaveType });
                vNameFormLoad.Add(new ValueNamePair() { Name = "iPaymentType", Value = "0" });
                vNameFormLoad.Add(new ValueNamePair() { Name = "ContactNumber", Value = "" });
                vNameFormLoad.Add(new ValueNamePair() { Name = "SubEmployee", Value = "" });
                vNameFormLoad.Add(new ValueNamePair() { Name = "Address", Value = "" });
                vNameFormLoad.Add(new ValueNamePair() { Name = "ReasonForLeave", Value = "" });
                vNameFormLoad.Add(new ValueNamePair() { Name = "bisLeaveApplication", Value = "true" });
                vNameFormLoad.Add(new ValueNamePair() { Name = "bActiveFilter", Value = "0" });

                LeaveApplicationView objValuePair = new LeaveApplicationView();
                FormDesignController _FormDesignController = new FormDesignController();
                List<ValidationResult> results = new List<ValidationResult>();
                // Screen 13 matches the ScreenId pair above; any returned result means the dates
                // clash with existing data.
                results = _FormDesignController.Check_AlreadyAvailableData(vNameFormLoad, 13, null);
                // Once any error is recorded, later ranges still get the existing-data check but
                // are never loaded or queued.
                if (results.Count() == 0 && errorinsert.Count() == 0)
                {
                    objValuePair = (LeaveApplicationView)leaveApplication.GetInnerLoad(vNameFormLoad);
                    // The first detail row's fUsedNow is taken as the amount available. A request
                    // larger than it is reported against the component with a message that starts
                    // with a space.
                    if (objValuePair.LeaveApplication_DetailsViewList[0].fUsedNow < lstLeavesDates[iLeaveIndex].NoOfLeaves)
                    {
                        errorinsert.Add(new Tuple<int, string>(lstLeavesDates[iLeaveIndex].componentId, " can not be more than " + objValuePair.LeaveApplication_DetailsViewList[0].fUsedNow));
                    }
                    if (errorinsert.Count() == 0)
                    {
                        // Views are queued for saving only through this branch, after ModelState
                        // is cleared so entries from request binding or an earlier pass do not
                        // carry over.
                        if (objValuePair.IsValidate == false)
                        {
                            objValuePair.IsValidate = true;
                            this.ModelState.Clear();
                            TryValidateModel(objValuePair);
                            ICollection<ModelState> modelState = this.ModelState.Values;
                            // Any ModelState entry, with or without an error message, skips
                            // queueing this view. Non-null messages are recorded against the
                            // detail's leave type.
                            if (modelState.Count() > 0)
                            {
                                foreach (ModelState modelError in modelState)
                                {
                                    foreach (ModelError emptyError in modelError.Errors)
                                    {
                                        if (emptyError.ErrorMessage != null)
                                        {
                                            errorinsert.Add(new Tuple<int, string>(objValuePair.LeaveApplication_DetailsViewList[0].iLeaveType, emptyError.ErrorMessage));
                                        }

                                    }
                                }
                                continue;
                            }
                            request_lstLeaveApplicationView.Add(objValuePair);
                        }
                    }
                }
                else
                {
                    foreach (ValidationResult validation in results)
                    {
                        // The comparison ignores case and surrounding spaces, and replaces the
                        // clashing-dates message with one specific to leave import.
                        if(validation.ErrorMessage.ToLower().Trim() == "Leaves already applied in this Dates".ToLower().Trim())
                        {
                            errorinsert.Add(new Tuple<int, string>(lstLeavesDates[iLeaveIndex].componentId, "Employee has leaves on selected month so Leaves Import is Not Allowed For this month"));
                        }
                        else
                        {
                            errorinsert.Add(new Tuple<int, string>(lstLeavesDates[iLeaveIndex].componentId, validation.ErrorMessage));
                        }
                    }

                }
            }

            // Nothing is saved unless every range has passed. Each save is then done in turn,
            // flagged with bIsExcelPlugIn, and its result is recorded with an empty message.
            if (errorinsert.Count() == 0)
            {
                foreach (LeaveApplicationView lnew in request_lstLeaveApplicationView)
                {
                    lnew.leaveApplicationDS.bIsExcelPlugIn = true;
                    int result = leaveApplication.getSave(lnew);
                    errorinsert.Add(new Tuple<int, string>(result, ""));
                }
            }
            }
            catch(Exception ex)
            {
                Focus.HRMS.DS.Common.Logger.Error(ex);
                // The exception text is added with id 0 after any tuples already collected, so the
                // caller may receive both.
                errorinsert.Add(new Tuple<int, string>(0, ex.Message));
            }
            return errorinsert;
        }
    }
}
