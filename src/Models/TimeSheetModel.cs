/*
 * Prepares and saves an employee's swipe-card timesheet and offers lookups around it. GetData
 * turns the text dates and times of the timesheet and its rows into numeric values, and sets
 * dFromDate and dToDate, the fields SaveTimeSheet later reads. SaveTimeSheet saves the swipe data.
 * When the global preference flag is 1 and that save succeeded, it deletes the employee's existing
 * daily payroll rows for the period, rebuilds them from the swipe rows and rolls them into monthly
 * payroll. Most other methods resolve a service or repository by name through Factory.GetObject
 * and pass their arguments through.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using HrmsApi.Controllers;
using Focus.HRMS.Service;
using Focus.HRMS.UI.Controllers;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using LoggerDS = Focus.HRMS.DS.Common.Logger;
using Infrastructure = Focus.HRMS.Infrastructure;


namespace HrmsApi.Models
{
    public class TimeSheetModel
    {
        #region for Pay Frequency / Pay Group DropDown

        public List<SwipeCardDS> GetPayFreqlist_PayGroupId(int iFieldid, int iPayfrequencyid, string sDateFormat)
        {
            {
                // Resolves the repository by its registered name on each call and returns its list
                // directly, so a null or empty result reaches the caller as is.
                ILayoutRepository layoutRepository = Infrastructure.Factory.GetObject<ILayoutRepository>("LayoutRepository");

                return layoutRepository.GetPayFreqlist_PayGroupId(iFieldid, iPayfrequencyid, sDateFormat);
            }
        }
        #endregion
        #region TimeSheet
        /// <summary>
        /// For retreiving SwipeCard Details
        /// </summary>
        /// <param name="swipeCardDetailsDS"></param>
        /// <returns></returns>
        public SwipeCardDS GetData(SwipeCardDS swipeCardDetailsDS)
        {
            // Mutates the given object and its rows in place and returns the same instance. A null
            // row list, or a null or badly formed date string in any row, throws during
            // conversion.
            int iTransId = 0;
            List<SwipeCard_DetailsDS> lstswipeCardDetails = swipeCardDetailsDS.swipeCardDetailsList;          
            for (int i = 0; i < lstswipeCardDetails.Count; i++)
            {
                // Each row's day-month-year date text and time text become the numeric dDateIn,
                // dDateOut, dTimeIn and dTimeOut values.
                lstswipeCardDetails[i].dDateIn = GetDateStringToInt(lstswipeCardDetails[i].strFromDate);
                lstswipeCardDetails[i].dDateOut = GetDateStringToInt(lstswipeCardDetails[i].strToDate);
                lstswipeCardDetails[i].dTimeIn = GetTimeStringToInt(lstswipeCardDetails[i].sTimeIn);
                lstswipeCardDetails[i].dTimeOut = GetTimeStringToInt(lstswipeCardDetails[i].sTimeOut);
            }
            //Get the transid based on the transid of the records being saved
            if (lstswipeCardDetails.Select(x => x.iSwipeCardId).Distinct().ToList().Where(y => y > 0).ToList().Count > 0)
                iTransId = lstswipeCardDetails.Select(x => x.iSwipeCardId).Distinct().ToList().Where(y => y > 0).ToList()[0];
            // iTransId is the first distinct positive iSwipeCardId in row order, or 0 when none is
            // positive. For example, ids 0, 7, 7, 9 give distinct 0, 7, 9, then positives 7, 9, so
            // 7.
            swipeCardDetailsDS.iTransId = iTransId;
            // dFromDate and dDateIn both come from strFromDate, so the header's in-date always
            // equals its from-date.
            swipeCardDetailsDS.dFromDate = GetDateStringToInt(swipeCardDetailsDS.strFromDate);            
            swipeCardDetailsDS.dDateIn = GetDateStringToInt(swipeCardDetailsDS.strFromDate);            
            swipeCardDetailsDS.dToDate = GetDateStringToInt(swipeCardDetailsDS.strToDate);
            // Reassigns the same list whose objects the loop already updated in place.
            swipeCardDetailsDS.swipeCardDetailsList = lstswipeCardDetails;
            return swipeCardDetailsDS;
        }

        /// <summary>
        /// Splits on '-' and reads the parts as day, month, year, so text must be in dd-MM-yyyy
        /// order. Fewer than three parts throws IndexOutOfRangeException, a null string throws
        /// NullReferenceException, and any parts after the third are ignored.
        /// </summary>
        public long GetDateStringToInt(string sDate)
        {
            int Day = Helper.GetIntValue(sDate.Split('-')[0].ToString());
            int Month = Helper.GetIntValue(sDate.Split('-')[1].ToString());
            int Year = Helper.GetIntValue(sDate.Split('-')[2].ToString());
            return FPayDate.DateToInt(Day, Month, Year, false);           
        }
        /// <summary>
        /// Parses with Convert.ToDateTime under the current culture, so both a time-only text such
        /// as "14:30" and a full date-time parse. Unparseable text throws FormatException, while a
        /// null string yields DateTime.MinValue.
        /// </summary>
        public long GetTimeStringToInt(string sTime)
        {
            return FPayTime.TimeToInt(Convert.ToDateTime(sTime));
        }
        /// <summary>
        /// For saving the SwipeCardDetails
        /// </summary>
        /// <param name="SwipeCardDS"></param>
        /// <returns></returns>
        public int SaveTimeSheet(SwipeCardDS SwipeCardDS)
        {
            LoggerDS.Info("External TimeSheet Save : START ");
            ISwipeCardService objSwipeCardService = Infrastructure.Factory.GetObject<ISwipeCardService>("SwipeCardService");
            SwipeCardRequestMessage Request = new SwipeCardRequestMessage();
            // Created up front so that, if Save throws, the error is only logged and this default
            // message's Acknowledge becomes the returned value.
            SwipeCardResponseMessage objResponse = new SwipeCardResponseMessage();
            Request.swipecardDS = SwipeCardDS;
            LoggerDS.Info("External TimeSheet Swipe Data Save : START ");
            try
            {
                objResponse =  (SwipeCardResponseMessage)objSwipeCardService.Save(Request);
            }
            catch(Exception ex)
            {
                LoggerDS.Error("External TimeSheet Swipe Data Save Error:  " + ex.Message, "SaveTimeSheet", "HrmsApi/Models/TimeSheetModel.cs", 127);
            }
            LoggerDS.Info("External TimeSheet Swipe Data Save : END ");

            // SwipeAck is the method's return value; failures in the later steps are logged,
            // except the daily save, which rethrows.
            int SwipeAck = (int)objResponse.Acknowledge;
            SwipeCardModel objSwipeCardModel = new SwipeCardModel();
            ComponentsModel objCM = new ComponentsModel();
            SettingsView oStSettings = new SettingsView();
            // Component settings and the global preferences below feed New_SaveToDailyPayroll; the
            // preferences also supply settingsDS.iDailyPayrollEntryType for loading daily rows.
            oStSettings = objCM.GetComponentSettings();

            SeetingsResponseMessage objResponse1 = new SeetingsResponseMessage();
            objResponse1 = (SeetingsResponseMessage)Helper.GetGlobalPreferencesSettings();
            int iAutomaticDurationFlag = 0;


            //Automatic daily Input Loading
            List<int> empIdList = new List<int>();
            // The repositories and services below take lists of employee ids, so the single
            // employee is wrapped in a one-item list.
            empIdList.Add(SwipeCardDS.iEmpId);
            IOTFormRepository oTFormRepository = Infrastructure.Factory.GetObject<IOTFormRepository>("OTFormRepository");
            IEmployeeRepository employeeRepository = Infrastructure.Factory.GetObject<IEmployeeRepository>("EmployeeRepository");
            IShiftDailyAssignment_DetailsRepository shiftDailyAssignment_DetailsRepository = Infrastructure.Factory.GetObject<IShiftDailyAssignment_DetailsRepository>("ShiftDailyAssignment_DetailsRepository");
            ILeaveApplicationService leaveApplicationService = Infrastructure.Factory.GetObject<ILeaveApplicationService>("LeaveApplicationService");
            // Leave applications, OT-form comp-offs and top-ups for the employee over dFromDate to
            // dToDate are fetched before the flag check and are consumed only by
            // New_SaveToDailyPayroll.
            List<LeaveApplicationDS> alLeaveApplicationDetails = leaveApplicationService.NewLeaveApplicationDetails(empIdList, SwipeCardDS.dFromDate, SwipeCardDS.dToDate);


            Dictionary<int, List<OTFormDS>> dicForm = oTFormRepository.FindCompOffsFromOTForm_New(empIdList, SwipeCardDS.dFromDate, SwipeCardDS.dToDate);
            Dictionary<int, List<TimeSheetDS>> topupTimeSheetDS = employeeRepository.GetLstTopUpList(empIdList, SwipeCardDS.dFromDate, SwipeCardDS.dToDate);

            // With no preference rows, the flag stays 0 and only the swipe data stays saved. With
            // rows present, the first entry with category 24 and field 12 supplies the flag; if
            // none matches, indexing [0] throws ArgumentOutOfRangeException after the swipe save
            // has already happened.
            if (objResponse1.preferenceValue_DetailsDSList.Count > 0)
            {
                //ShiftMaster Preference flg
                iAutomaticDurationFlag = Helper.GetIntValue(objResponse1.preferenceValue_DetailsDSList.Where(x => x.iCategoryId == 24 && x.iFieldId == 12).ToList()[0].iValue);
            }
            // The flag itself is passed to the shift assignment query, which runs whatever the
            // flag's value.
            Dictionary<int, List<System.Tuple<long, long, int, long>>> lstShiftDailyAssign_Details = shiftDailyAssignment_DetailsRepository.GetMultipleEmployeesShiftAssignList(empIdList, SwipeCardDS.dFromDate, SwipeCardDS.dToDate, iAutomaticDurationFlag);


            LoggerDS.Info("External TimeSheet Save Automatic Daily and Monthly save flag :  " + iAutomaticDurationFlag.ToString());
            string sMessage = string.Empty;
            
            // oTagDS and sMessage stay empty unless the daily rebuild below fetches payroll tags.
            TagDetailsRepository TagDetailsRepository = new TagDetailsRepository();
            List<TagDetailsDS> oTagDS = new List<TagDetailsDS>();
            // Only when the swipe data was saved and the flag equals 1 is daily payroll input rebuilt
            // and rolled into monthly payroll; any other value leaves only the swipe data saved.
            if(iAutomaticDurationFlag==1 && SwipeAck == (int)AcknowledgeType.Success)
            {
                // Carries only the date range into New_SaveToDailyPayroll.
                PostFullAttendance objPostFullAttendance = new PostFullAttendance();
                objPostFullAttendance.dFromDate = SwipeCardDS.dFromDate;
                objPostFullAttendance.dToDate = SwipeCardDS.dToDate;
                string sError = string.Empty;
                // Takes the first pay group detail for iPayCode; an empty result makes [0] throw,
                // which escapes SaveTimeSheet after the swipe data is saved.
                PayGroup_DetailsDS payGroup_DetailsDS = Infrastructure.Factory.GetObject<IPayGroup_DetailsRepository>("PayGroup_DetailsRepository").FindBy(new PayGroup_DetailsDS() { iPayGroupId = SwipeCardDS.iPayCode }, out sError).ToList()[0];

                IPriority_OverTimeRepository objPriority_OverTimeDSRepository =
                Infrastructure.Factory.GetObject<IPriority_OverTimeRepository>("Priority_OverTimeRepository");

                Priority_OverTimeDS objPriority_OverTimeDS = new Priority_OverTimeDS();
                objPriority_OverTimeDS.iPriorityId = payGroup_DetailsDS.iPriorityId;
                // The OT type is the sType of the first overtime priority row for the pay group's
                // priority, or empty text when there is none.
                var lstPriority_OverTime = objPriority_OverTimeDSRepository.FindBy(objPriority_OverTimeDS, out sError);
                string sOTDetailsDSOTType = "";
                if (lstPriority_OverTime.Count() > 0)
                {
                    sOTDetailsDSOTType = lstPriority_OverTime.ToList()[0].sType;
                }
                IResponseMessage objTrsetting = new PayTagsService().FindAll(new PayTagsRequestMessage());
                bool blTimeEntry = false;
                // blTimeEntry is true only when the pay tags lookup returns a tag with at least
                // one tag detail row.
                if (((PayTagsResponseMessage)objTrsetting).tagds != null && ((PayTagsResponseMessage)objTrsetting).tagds.tagdetailds.Count > 0)
                {
                    blTimeEntry = true;
                }
                LoggerDS.Info("External TimeSheet Save:   Daily Data save: START");
                DailyPayrollModel oDailyPayrollModel = new DailyPayrollModel();
                oDailyPayrollModel.DailyPayrollEntryType();
                List<DailyPayrollView> lstExistingDailydata = new List<DailyPayrollView>();
                try
                {
                    // Loads existing daily rows for the pay group, period and range; if loading
                    // throws, the list stays empty and nothing is deleted.
                    lstExistingDailydata = oDailyPayrollModel.LoadDailyDataForExistingDeletion(SwipeCardDS.dFromDate, SwipeCardDS.dToDate, SwipeCardDS.iPayCode, null,SwipeCardDS.iPayFrequencyPeriodId,0,"");
                }
                catch (Exception ex)
                {
                    LoggerDS.Error("External TimeSheet Save Error at Daily Data loading for existing deletion : " + ex.Message, "SaveTimeSheet", "HrmsApi/Models/TimeSheetModel.cs", 203);
                }
                // Only this employee's rows are deleted, one transaction at a time; a failed
                // delete is logged and the loop continues, leaving that row in place.
                var Daily_Deletelist = lstExistingDailydata.Where(x => SwipeCardDS.iEmpId == x.iEmpId).ToList();
                for (int i = 0; i < Daily_Deletelist.Count; i++)
                {
                    try
                    {
                        oDailyPayrollModel.Delete(Daily_Deletelist[i].iTransId,"",0);
                    }
                    catch (Exception ex)
                    {
                        LoggerDS.Error("External TimeSheet Save Error at Daily existing data deletion : " + ex.Message, "SaveTimeSheet", "HrmsApi/Models/TimeSheetModel.cs", 214);
                    }
                }
                try
                {
                    // New daily rows are built only when swipe rows exist, with payroll tags
                    // attached to SwipeCardDS.TagsList first for the save to use. Any exception
                    // here is rethrown, leaving the swipe data saved and the old daily rows
                    // already deleted.
                    if ((SwipeCardDS.swipeCardDetailsList != null) && (SwipeCardDS.swipeCardDetailsList.Count > 0))
                    {
                        oTagDS = TagDetailsRepository.FinPayrollTags(ref sMessage).ToList();
                        SwipeCardDS.TagsList = oTagDS;

                        SummaryReportModel objsummary = new SummaryReportModel();

                        objSwipeCardModel.New_SaveToDailyPayroll(SwipeCardDS, objPostFullAttendance, oStSettings,
                        objResponse1, payGroup_DetailsDS, sOTDetailsDSOTType, blTimeEntry, alLeaveApplicationDetails, lstShiftDailyAssign_Details, dicForm, 0, topupTimeSheetDS, ref objsummary);
                    }
                }
                catch (Exception ex)
                {
                    LoggerDS.Error("External TimeSheet Save:   Daily Data save Error : " + ex.Message, "SaveTimeSheet", "HrmsApi/Models/TimeSheetModel.cs", 230);
                    throw;
                }
                LoggerDS.Info("External TimeSheet Save:   Daily Data save: END");

                LoggerDS.Info("External TimeSheet Save:   Daily to monthly save: START");
                IDailyPayrollService dailyPayrollService = Infrastructure.Factory.GetObject<IDailyPayrollService>("DailyPayrollService");
                DailyPayrollRequestMessage request = new DailyPayrollRequestMessage();

                // The list gets an empty default so that, if the load below throws, the Count
                // checks that follow see 0 instead of null.
                if (request.dailypayrollDSList == null)
                {
                    request.dailypayrollDSList = new List<DailyPayrollDS>();
                }
                try
                {
                    request.dailypayrollDSList = dailyPayrollService.LoadDailyPayrollDetails(SwipeCardDS.dFromDate, SwipeCardDS.dToDate, SwipeCardDS.iEmpId, objResponse1.settingsDS.iDailyPayrollEntryType, SwipeCardDS.iPayCode,0, null, SwipeCardDS.iPayFrequencyPeriodId);                     

                }
                catch (Exception ex)
                {
                    LoggerDS.Error("External TimeSheet Save:   Daily data load for monthly save Error" + ex.Message, "SaveTimeSheet", "HrmsApi/Models/TimeSheetModel.cs", 257);
                }
                try
                {
                    if (request.dailypayrollDSList.Count > 0)
                    {
                        for (int i = 0; i < request.dailypayrollDSList.Count; i++)
                        {
                            // Tags are filled only on the first detail row of each entry, and only
                            // when that row has none; entries without detail rows are skipped. A
                            // failure here is logged, and the monthly save still runs with
                            // whatever tags were filled.
                            if (request.dailypayrollDSList[i].dailypayrolldetaildList.Count > 0 && request.dailypayrollDSList[i].dailypayrolldetaildList[0].iTagList.Count == 0)
                            {
                                request.dailypayrollDSList[i].dailypayrolldetaildList[0].iTagList = dailyPayrollService.LoadTagDetails(request.dailypayrollDSList[0].iEmpId, request.dailypayrollDSList[i].dailypayrolldetaildList[0].dDate, SwipeCardDS.iPayCode);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LoggerDS.Error("External TimeSheet Save:   tags  data load for monthly save Error" + ex.Message, "SaveTimeSheet", "HrmsApi/Models/TimeSheetModel.cs", 277);
                }
                // No progress reporting or backup batch code is used for this save.
                IProgressManager progressManager = null;
                string backupPayrollBatchCode = null;
                // The monthly save runs only when daily rows were loaded. Its response is not
                // examined and an exception is only logged, so SwipeAck is returned either way.
                if (request.dailypayrollDSList.Count > 0)
                {
                    try
                    {
                        DailyPayrollResponseMessage responseMessages = (DailyPayrollResponseMessage)dailyPayrollService.SaveDailyToMonthlyPayroll(request, SwipeCardDS.dFromDate, SwipeCardDS.dToDate, SwipeCardDS.iPayFrequencyPeriodId, SwipeCardDS.iPayCode,null, progressManager, backupPayrollBatchCode);
                    }
                    catch (Exception ex)
                    {
                        LoggerDS.Error("External TimeSheet Save:   Daily to monthly save Error : " + ex.Message, "SaveTimeSheet", "HrmsApi/Models/TimeSheetModel.cs", 292);
                    }
                }
                LoggerDS.Info("External TimeSheet Save:   Daily to monthly save: END");
            }
           
            LoggerDS.Info("External TimeSheet Save : END ");
            // Reports only the swipe save's outcome, even when the daily or monthly steps logged
            // errors.
            return SwipeAck;
        }
        /// <summary>
        /// Retrieves the PayTags
        /// </summary>
        /// <param name="TagsList"></param>
        public List<Dictionary<string, string>> GetPayTags(List<TagDetailsDS> TagsList)
        {
            // One ExternalMembers instance is reused, with iFieldid set to each tag's iModuleId
            // before the controller call. The output holds one dictionary per tag in input order,
            // and an empty input gives an empty list.
            ExternalMembers objExternalMembers = new ExternalMembers();
            PayTagsDisplayandValueMembersController objPayTagsDisplayMembersController = new PayTagsDisplayandValueMembersController();
            List<Dictionary<string, string>> PayTagsDisplayandValueList = new List<Dictionary<string, string>>();
            for (int i = 0; i < TagsList.Count; i++)
            {
                objExternalMembers.iFieldid = TagsList[i].iModuleId;
                Dictionary<string, string> PayTagsDisplayandValue = objPayTagsDisplayMembersController.PayTagsDisplayandValueMembers(objExternalMembers);
                PayTagsDisplayandValueList.Add(PayTagsDisplayandValue);
            }
            return PayTagsDisplayandValueList;
        }
        public Tuple<List<ComponentsDS>, List<SwipeCard_DetailsDS>> GetActiveDailyInputs(int iPayGroupId, long dFromDate=0, List<SwipeCard_DetailsDS> swipeCardDetailsList = null)
        {
            int iPayTagId = 0;
            int iDailyInpuMasterID = 0;
            // Active components are those of type 0 in the full payroll component list.
            List<ComponentsDS> lstActiveComponents = Helper.GetAllPayrollComponents().ToList().FindAll(p => p.iType == 0);

            PayGroupService objPayGroupService = new PayGroupService();

            IResponseMessage objReponseMsg = objPayGroupService.FindBy(new PayGroupRequestMessage() { iPayGroupId = iPayGroupId });
            // Pay tag and daily input template ids come from the first pay group's first detail
            // row and stay 0 when the pay group is not found; a found pay group with no detail
            // rows throws at [0].
            if (((PayGroupResponseMessage)objReponseMsg).PayGroupList.Count > 0)
            {
                iPayTagId = ((PayGroupResponseMessage)objReponseMsg).PayGroupList[0].payGroupDetailsList[0].iPayTagId;
                iDailyInpuMasterID = ((PayGroupResponseMessage)objReponseMsg).PayGroupList[0].payGroupDetailsList[0].iDailyInputID;
            }
            PayTagsService payTagsService = new PayTagsService();
            PayTagsResponseMessage objResponse = (PayTagsResponseMessage)payTagsService.FindBy(new PayTagsRequestMessage() { tagds = new TagsDS() { Id = iPayTagId } });

            DailyInputReqMsg request = new DailyInputReqMsg();
            DailyInputDS dailyInputDS = new DailyInputDS();
            dailyInputDS.iTemplateID = iDailyInpuMasterID;
            request.dailyInputDS = dailyInputDS;
            request.dDate = dFromDate;

            // Returns the type-0 components together with the caller's swipeCardDetailsList
            // unchanged, or null when none was passed; the pay tag and daily input steps above
            // change neither value.
            return new Tuple<List<ComponentsDS>, List<SwipeCard_DetailsDS>>(lstActiveComponents, swipeCardDetailsList);
        }
        /// <summary>
        /// To get the Attendance Status types
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetAttendanceStatusTypes()
        {
            // Returns the status dictionary exactly as the repository, resolved by name, builds
            // it.
            return Infrastructure.Factory.GetObject<ISwipeCard_DetailsRepository>("SwipeCard_DetailsRepository").GetAttendanceStatusTypes();
        }
        /// <summary>
        /// To get ShiftId based on the TimeSheet Date and TimeIn and TimeOut Details
        /// </summary>
        /// <param name="EmpId"></param>
        /// <param name="dFromdate"></param>
        /// <param name="dToDate"></param>
        /// <param name="SRC_BackupDays"></param>
        /// <returns></returns>
        public Dictionary<string, int> GetShiftIdList(int EmpId,long dFromdate,long dToDate,int SRC_BackupDays = 0)
        {
            // SRC_BackupDays defaults to 0 and is passed through unchanged with the employee and
            // numeric date range.
            IShiftAssignmentService objService = Infrastructure.Factory.GetObject<IShiftAssignmentService>("ShiftAssignmentService");
            
            return objService.GetShiftIdListForExternalApplication(EmpId, dFromdate, dToDate, SRC_BackupDays);
        }
        /// <summary>
        /// To return CTCMatrixShiftId and ShiftId based on the given ToPayDate
        /// </summary>
        /// <param name="dToDate"></param>
        /// <returns></returns>
        public Dictionary<int, List<int>> GetCtcMatrixShiftmaster(long dToDate)
        {
            ISwipeCardService objSwipeCardService = Infrastructure.Factory.GetObject<ISwipeCardService>("SwipeCardService");
            return objSwipeCardService.GetCtcMatrixShiftmaster( dToDate);
        }
        /// <summary>
        /// To Retreive OT Values
        /// </summary>
        /// <param name="iEmpId"></param>
        /// <param name="sFromDate"></param>
        /// <param name="sTimeIn"></param>
        /// <param name="sToDate"></param>
        /// <param name="sTimeOut"></param>
        /// <param name="iCTCMatrixShiftId"></param>
        /// <param name="bIsWeekOffOrPH"></param>
        /// <returns></returns>
        public Tuple<double, double, double, double, double, double> GetOTValues(int iEmpId, int iShiftId,string sFromDate, string sTimeIn, string sToDate, string sTimeOut, int iCTCMatrixShiftId, bool bIsWeekOffOrPH,bool bIsHalfDayHoliday)
        {
            // Converts the text inputs with the same helpers GetData uses, so dates must be
            // dd-MM-yyyy and times must parse with Convert.ToDateTime. The overtime calculation is
            // left to SwipeCardModel.GetOTValuesForRowwise, whose six values are returned as they
            // are.
            long dFromdate = GetDateStringToInt(sFromDate);
            long dTodate = GetDateStringToInt(sToDate);
            long dTimein = GetTimeStringToInt(sTimeIn);
            long dTimeout = GetTimeStringToInt(sTimeOut);
            return new SwipeCardModel().GetOTValuesForRowwise(iEmpId,iShiftId, dFromdate, dTimein, dTodate, dTimeout, iCTCMatrixShiftId, bIsWeekOffOrPH, bIsHalfDayHoliday);
        }
        /// <summary>
        /// To Get Employee Details for External Application
        /// </summary>
        /// <param name="iMasterId"></param>
        /// <returns></returns>
        public List<KeyValuePair> GetEmpDetails(int iMasterId)
        {
            // Builds EmployeeRepository directly rather than through Factory.GetObject, and
            // returns its information list for the master id.
            EmployeeRepository _repository = new EmployeeRepository();
            return _repository.EmployeeInformation(iMasterId);
        }
        #endregion        
    }
}
