/*
 * Web API endpoints for timesheets. TimeSheetController.Get looks up the period dates of a pay
 * frequency and loads an employee's swipe-card attendance for them. It bundles that with
 * components, pay tags, status types, shift ids, CTC-matrix shift ids and employee details into
 * one nested tuple. The other endpoints list pay frequency data, convert and save an edited
 * timesheet, and compute overtime figures for one row. Each call creates a fresh TimeSheetModel
 * and uses objects resolved by name from Factory; exceptions inside the try blocks end in a
 * fallback of null, an empty list, 0 or zeros.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using HrmsApi.Models;
using System.Web.Script.Serialization;

namespace HrmsApi.Controllers
{
    public class TimeSheetController : BaseController
    {
        #region Common
        /// <summary>
        /// The parameters default to 0 or null, so a request can omit them. sFromDate and sToDate
        /// are only copied onto the Attn object; the dates actually used for loading come from the
        /// pay frequency period lookup.
        /// </summary>
        [HttpGet]
        public Tuple<SwipeCardDS, List<ComponentsDS>,List<TagDetailsDS>,List<Dictionary<string, string>>,Dictionary<string,string>,Dictionary<string,int>,Dictionary<int,List<int>>,Tuple<List<KeyValuePair>>> Get(int iEmpId = 0, int iPayGroupId = 0, int iPayFreqId = 0, string sFromDate = null, string sToDate = null)
        {
            Logger.Error("Timesheet Get", "Get", "D:\\HCMProd\\HrmsApi\\Controllers\\TimeSheetController.cs", 34);
            Logger.Error("EmpId :" + iEmpId, "Get", "D:\\HCMProd\\HrmsApi\\Controllers\\TimeSheetController.cs", 36);
            Logger.Error("iPayGroupId :" + iPayGroupId, "Get", "D:\\HCMProd\\HrmsApi\\Controllers\\TimeSheetController.cs", 37);
            Logger.Error("iPayFreqId :" + iPayFreqId, "Get", "D:\\HCMProd\\HrmsApi\\Controllers\\TimeSheetController.cs", 38);
            Logger.Error("sFromDate :" + sFromDate, "Get", "D:\\HCMProd\\HrmsApi\\Controllers\\TimeSheetController.cs", 39);
            Logger.Error("sToDate :" + sToDate, "Get", "D:\\HCMProd\\HrmsApi\\Controllers\\TimeSheetController.cs", 40);
            var model = new TimeSheetModel();
            // This lookup runs outside the try block. A failure here, or a result with fewer than
            // two entries when it is indexed below, propagates to the caller instead of returning
            // null. Index 0 serves as the start date and index 1 as the end date.
            var ret = Factory.GetObject<IPayFrequency_PeriodRepository>("PayFrequency_PeriodRepository").GetPayFrequencyPeriod(iPayFreqId);
            
            Logger.Error("dFromDate :" + ret[0], "Get", "D:\\HCMProd\\HrmsApi\\Controllers\\TimeSheetController.cs", 49);
            Logger.Error("dFromDate :" + ret[1], "Get", "D:\\HCMProd\\HrmsApi\\Controllers\\TimeSheetController.cs", 50);
            try
            {
                var _objTimesheetModel = new HrmsApi.Models.Attn();
                _objTimesheetModel.sDocNo = iEmpId.ToString();
                _objTimesheetModel.iPayGroupId = iPayGroupId;
                _objTimesheetModel.iPayPeriodId = iPayFreqId;
                _objTimesheetModel.sFromDate = sFromDate;
                _objTimesheetModel.sToDate = sToDate;
                _objTimesheetModel.dFromDate = ret[0];
                _objTimesheetModel.dToDate = ret[1];
                // Numbered Info entries 1 to 10 mark progress, so the last number logged shows
                // which step was reached before a failure.
                Logger.Info("1");
                var _objSwipeCardView = new Focus.HRMS.UI.Models.SwipeCardView();
                var objRules = new List<RulesConditionsDetailsDS>();
                // Swipe-card data is loaded for the resolved period, passing the literal 1 and an
                // empty rule list as they stand. The pay group and frequency ids are passed
                // through again.
                _objSwipeCardView = new Focus.HRMS.UI.Models.SwipeCardModel().LoadSwipeCardDetailsForExternalApplication(iEmpId, _objTimesheetModel.dFromDate, _objTimesheetModel.dToDate, 1, objRules, iPayGroupId, iPayFreqId);               
                Logger.Info("2");

                var swipeCardDS = new SwipeCardDS();
                swipeCardDS = _objSwipeCardView.swipeCardDS;
                // Rows are converted only when a swipe card exists and has at least one detail
                // row; otherwise its detail list is left untouched. A null swipeCardDS later
                // throws at GetActiveDailyInputs, and the method then returns null.
                if (swipeCardDS != null && _objSwipeCardView.SwipeCard_DetailsViewList.Count > 0)
                {
                    List<SwipeCard_DetailsDS> swipeCard_DetailsDS = new List<SwipeCard_DetailsDS>();
                    _objSwipeCardView.SwipeCard_DetailsViewList.ForEach(p =>
                    {
                        // Each row's iEmpId holds two parts split on '|'. The text before the bar
                        // becomes sEmpId, and the text after it goes through Helper.GetIntValue to
                        // become iEmpId, so "E01|42" gives "E01" and 42. A value without '|' has
                        // no index 1, which throws and leads to the null result.
                        swipeCard_DetailsDS.Add(new SwipeCard_DetailsDS
                        {
                            iEmpId = Focus.HRMS.DS.Helper.GetIntValue(p.iEmpId.Split('|')[1]),
                            sEmpId = Focus.HRMS.DS.Helper.GetStringValue(p.iEmpId.Split('|')[0]),
                            iBodyId = p.iBodyId,
                            iTransId = p.iTransId,
                            iSwipeCardId = p.iSwipeCardId,
                            dDateIn = p.dDateIn,
                            dTimeIn = p.dTimeIn,
                            dDateOut = p.dDateOut,
                            dTimeOut = p.dTimeOut,
                            iShiftId = p.iShiftId,
                            iHiddenStatus = p.iHiddenStatus,
                            sLeaveGroupName = p.sLeaveGroupName,
                            strFromDate = Focus.HRMS.DS.Helper.GetShortDateByFormat(p.dDateIn, "dd-mm-yyyy"),
                            strToDate = Focus.HRMS.DS.Helper.GetShortDateByFormat(p.dDateOut, "dd-mm-yyyy"),
                            DailyInputs = p.DailyInputs,
                            iTagList = p.iTagList
                        });
                    });
                    // The converted list replaces the loader's detail list, so the later steps
                    // work on the DS row shape.
                    swipeCardDS.swipeCardDetailsList = swipeCard_DetailsDS;
                }
                Logger.Info("3");
                var sMsg = string.Empty;
                // The tag list is materialised because it is both returned in the tuple and passed
                // to GetPayTags.
                var tagDetailsDS = Factory.GetObject<ITagDetailsRepository>("TagDetailsRepository").TagDetails(iPayGroupId, ref sMsg).ToList();
                Logger.Info("4");
                // GetActiveDailyInputs returns a pair. Item1 holds the active components, and
                // Item2 is a revised detail list that replaces the one on swipeCardDS, so the
                // response carries the rows as the model adjusted them.
                var timeSheetDataTable = model.GetActiveDailyInputs(iPayGroupId, _objTimesheetModel.dFromDate, swipeCardDS.swipeCardDetailsList);
                var lstComponentsDS = timeSheetDataTable.Item1;
                swipeCardDS.swipeCardDetailsList = timeSheetDataTable.Item2;
                Logger.Info("5");
                var lstTags = model.GetPayTags(tagDetailsDS);
                Logger.Info("6");
                var dicStatusType = model.GetAttendanceStatusTypes();
                Logger.Info("7");
                // Both shift lookups use the resolved period: shift ids span the whole range,
                // while CTC-matrix shift ids use only the end date.
                var dicShiftIds = model.GetShiftIdList(iEmpId, _objTimesheetModel.dFromDate, _objTimesheetModel.dToDate);
                Logger.Info("8");
                var dicCtcMatrixIds = model.GetCtcMatrixShiftmaster(_objTimesheetModel.dToDate);
                Logger.Info("9");
                var empDetails = model.GetEmpDetails(iEmpId);

                // A Tuple holds at most seven plain items, so the eighth slot must itself be a
                // tuple. empDetails is therefore wrapped in a one-item Tuple, and clients read it
                // as Rest.Item1.
                var tup = new Tuple<SwipeCardDS, List<ComponentsDS>, List<TagDetailsDS>, List<Dictionary<string, string>>, Dictionary<string, string>, Dictionary<string, int>, Dictionary<int, List<int>>, Tuple<List<KeyValuePair>>> (swipeCardDS, lstComponentsDS, tagDetailsDS, lstTags, dicStatusType, dicShiftIds, dicCtcMatrixIds, new Tuple<List<KeyValuePair>>(empDetails));
                Logger.Info("10");
                return tup;

            }
            catch (Exception objEx)
            {
                // Only the exception message is logged, and execution falls through to return
                // null.
                Logger.Error(objEx.Message, "Get", "D:\\HCMProd\\HrmsApi\\Controllers\\TimeSheetController.cs", 114);
            }
            return null;
        }

        /// <summary>
        /// Lists pay frequency data by field id, frequency id and date format. An exception is
        /// swallowed, with its message kept only in a local, and the empty list is returned.
        /// </summary>
        public List<SwipeCardDS> Set(PayFrequency_TimSheet payfreq)
        {
            var lstSwipeCardDS = new List<SwipeCardDS>();
            var model = new TimeSheetModel();
            try
            {
               lstSwipeCardDS=  model.GetPayFreqlist_PayGroupId(payfreq.iFieldid,payfreq.iPayFrequencyid,payfreq.sDateFormat);
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
            return lstSwipeCardDS;

        }
        #endregion
    }

    public class TimeSheetDetailsController : BaseController
    {

        /// <summary>
        /// Converts the posted swipe card into the save form with GetData, then saves it; the order
        /// matters because SaveTimeSheet takes GetData's output. Returns SaveTimeSheet's result, or
        /// 0 when either step throws.
        /// </summary>
        public int Set(SwipeCardDS swipeCardDetailsDS)
        {

            int iRetValue = 0;
            var model = new TimeSheetModel();
            try
            {
               var dsSave= model.GetData(swipeCardDetailsDS);
               iRetValue  = model.SaveTimeSheet(dsSave);
            }
            catch (Exception ex)
            {
                var msg = ex.Message;
            }
            return iRetValue;




        }

    }


    public class TimeSheetCoreController : BaseController
    {
        [HttpPost]
        public Tuple<double, double, double, double, double,double> Set(OTHOT othot)
        {
            string msg = string.Empty;
            // Six zeros are the result returned when any step below throws.
            Tuple<double, double, double, double, double,double> tup = new Tuple<double, double, double, double, double,double> (0.00, 0.00, 0.00, 0.00, 0.00,0.00);

            var _objTimeSheetModel = new TimeSheetModel();
            try
            {
                bool onLeave = false;
                bool onHoliday = false;
                // A single status value sets at most one flag: FullDay or Hours marks leave,
                // IsHoliday marks a holiday, and any other value leaves both false.
                if (Helper.GetIntValue(othot.iLeaveStatus) == Convert.ToInt32(LeaveUnitType.FullDay) ||
                    Helper.GetIntValue(othot.iLeaveStatus) == Convert.ToInt32(LeaveUnitType.Hours))
                {
                    onLeave = true;
                }
                if (Helper.GetIntValue(othot.iLeaveStatus) == Convert.ToInt32(LeaveUnitType.IsHoliday))
                {
                    onHoliday = true;
                }
                var _objService = Factory.GetObject<Focus.HRMS.DS.Service.ISwipeCardService>("SwipeCardService");
                var _objTagValues = new List<Focus.HRMS.DS.IdValuePair<string>>();
                var _objTagsList = Factory.GetObject<ITagDetailsRepository>("TagDetailsRepository");
                string sMsg = string.Empty;
                var tagDetailsDS = Factory.GetObject<ITagDetailsRepository>("TagDetailsRepository").FinPayrollTags(ref sMsg).ToList();

                // Tag values are paired with payroll tags by position: the i-th posted value gets
                // the i-th tag's ERP module id, so the posted list must follow the repository's
                // order. If more values than tags are posted, indexing tagDetailsDS throws and the
                // zero tuple is returned.
                for (int i=0;i<othot.iTagList.Count;i++)
                {
                    Focus.HRMS.DS.IdValuePair<string> ss = new Focus.HRMS.DS.IdValuePair<string>();
                    ss.Value = othot.iTagList[i].ToString();
                    ss.ID = tagDetailsDS[i].iERPModuleId;
                    _objTagValues.Add(ss);
                }
              

                // The end-date string is converted to the numeric date that getShiftFromCTCMatrix
                // takes.
                long iToDate = _objTimeSheetModel.GetDateStringToInt(othot.sToDate);
                // The resolved shift is written back onto the request object, so GetOTValues
                // receives it in place of any posted value.
                othot.iCTCMatrixShiftId = _objService.getShiftFromCTCMatrix(othot.iEmpId, _objTagValues, iToDate);

                tup  =_objTimeSheetModel.GetOTValues(othot.iEmpId, othot.iShiftId, othot.sFromDate, othot.sTimeIn, othot.sToDate, othot.sTimeOut, othot.iCTCMatrixShiftId, onLeave, onHoliday);
               
            }
            catch (Exception ex)
            {
               msg = ex.Message;
            }
            return tup;
        }

    }


}
