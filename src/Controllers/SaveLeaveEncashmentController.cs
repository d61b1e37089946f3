/*
 * Saves a leave encashment for one employee from a request usually prepared by
 * GetLeaveEligibility, with its document number, payment month and a map from leave type to amount
 * text. It builds form-load name/value pairs, checks screen 15 for existing data, and loads the
 * encashment view. It then writes the requested amounts onto the matching detail rows and runs
 * model validation. When no message arises it saves once. Either way it returns a dictionary: on
 * success a single entry keyed by the save result with an empty value, otherwise messages keyed 0,
 * 1, 2 in the order found.
 */
using HrmsApi.Models;
using Focus.HRMS.DS;
using Focus.HRMS.UI.Controllers;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.UI.Models;
using Focus.HRMS.Service;
using Focus.HRMS.DS.Service;
using System.Web.Http.ModelBinding;
using System.ComponentModel.DataAnnotations;
using System.Web.Http;
using System.Collections.Generic;
using System.Linq;
using System;

namespace HrmsApi.Controllers
{
    public class SaveLeaveEncashmentController : BaseController
    {

        [HttpPost]
        public Dictionary<int, string> SaveLeaveEncashment(LeaveEncashment leaveEncashment)
        {
            Dictionary<int, string> returnValues = new Dictionary<int, string>();
            try
            {
            int result=0;
            LeaveEncashView leaveEncashView = new LeaveEncashView();
            LeaveEncashmentModel leaveEncashmentModel = new LeaveEncashmentModel();
            ILeavesPreferenceService _LeavesPreferenceService = Focus.HRMS.Infrastructure.Factory.GetObject<ILeavesPreferenceService>(
             "LeavesPreferenceService");
            List<ValidationResult> results = new List<ValidationResult>();
            List<ValueNamePair> vnpFormLoad = new List<ValueNamePair>();
            vnpFormLoad.Add(new ValueNamePair() { Name = "iEmpId", Value = leaveEncashment.EmpId });
            vnpFormLoad.Add(new ValueNamePair() { Name = "dDate", Value = leaveEncashment.Date  });
            vnpFormLoad.Add(new ValueNamePair() { Name = "LayoutId", Value = "13" });
            vnpFormLoad.Add(new ValueNamePair() { Name = "ScreenId", Value = "15" });
            vnpFormLoad.Add(new ValueNamePair() { Name = "RecordId", Value = "0" });
            vnpFormLoad.Add(new ValueNamePair() { Name = "sRemarks", Value = "" });
            vnpFormLoad.Add(new ValueNamePair() { Name = "PaymentMonth", Value = leaveEncashment.PaymentMonth.ToString() });
            vnpFormLoad.Add(new ValueNamePair() { Name = "sDocNo", Value = leaveEncashment.sDocNo });
            vnpFormLoad.Add(new ValueNamePair() { Name = "iPaymentType", Value = leaveEncashment.PaymentType });
            vnpFormLoad.Add(new ValueNamePair() { Name = "bActiveFilter", Value = "0" });
            FormDesignController _FormDesignController = new FormDesignController();
            // Screen 15 matches the ScreenId pair above; any result means matching data already
            // exists, and the messages are returned without loading the view.
            results = _FormDesignController.Check_AlreadyAvailableData(vnpFormLoad, 15, null);
            // lineno provides consecutive keys for error messages so that each one gets its own
            // dictionary entry.
            int lineno = 0;
            if (results.Count() == 0)
                {
                    float sum = 0;
                    leaveEncashView = (LeaveEncashView)leaveEncashmentModel.GetInnerLoad(vnpFormLoad);
                    // Only leave types that exist in the loaded view are updated; request entries
                    // for other types are silently ignored.
                    foreach (KeyValuePair<int,string> item in leaveEncashment.dictLeaveEncash_DetailsView)
                    {
                        List<LeaveEncash_DetailsView> list = leaveEncashView.LeaveEncash_DetailsViewList.Where(x => x.iLeaveType == item.Key).ToList();
                        if(list.Count() > 0)
                        {
                            // Empty text counts as 0. Otherwise float.Parse uses the current
                            // culture and throws on non-numeric text, which ends in the catch
                            // block; "2.5" becomes 2.5.
                            if (item.Value == "") { sum = 0; }
                            else
                            {
                                sum = float.Parse(item.Value);
                            }
                            // Only the first matching detail row receives the amount, and sum is
                            // overwritten for each entry rather than added up.
                            list[0].fEncash = sum;
                        }
                    }
                if (leaveEncashView.IsValidate == false)
                {
                    // ModelState is cleared first so that errors from request binding do not count
                    // against the loaded view.
                    this.ModelState.Clear();
                    leaveEncashView.IsValidate = true;
                    TryValidateModel(leaveEncashView);
                    ICollection<ModelState> modelState = this.ModelState.Values;
                    foreach (ModelState modelError in modelState)
                    {
                        foreach (ModelError emptyError in modelError.Errors)
                        {
                            if (emptyError.ErrorMessage != null)
                            {
                                returnValues.Add(lineno++, emptyError.ErrorMessage);
                            }
                        }
                    }
                }
                // Saving happens only when validation added no messages, and its result becomes
                // the single key of the response.
                if (returnValues.Count == 0)
                {
                    result = leaveEncashmentModel.getSave(leaveEncashView);
                    returnValues.Add(result, "");
                }
                else
                {
                    // results is empty inside this branch, so the response holds only the
                    // validation messages added above.
                    foreach (ValidationResult validation in results)
                    {
                        returnValues.Add(lineno++, validation.ErrorMessage);

                    }
                }

            }
            else
            {
                foreach (ValidationResult validation in results)
                {
                    returnValues.Add(lineno++, validation.ErrorMessage);

                }
            }
            }
            catch (Exception ex)
            {
                Focus.HRMS.DS.Common.Logger.Error(ex);
                // The indexer with Count as key appends after the existing messages, for example
                // at key 2 after keys 0 and 1, and overwrites instead of throwing if that key is
                // taken.
                returnValues[returnValues.Count] = ex.Message;
            }
            return returnValues;



        }
    }
}
