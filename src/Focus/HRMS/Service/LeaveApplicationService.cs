/*
 * Reads and writes leave applications for an employee or a set of employees. The two detail
 * queries return the leaves that overlap a date range. The eligibility and ESS save methods build
 * name/value header pairs and pass them to the leave-application model's inner load. Saving then
 * runs a duplicate check and then data-annotation validation, and writes only when both pass. The
 * transaction id is written back to the caller's object.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.UI.Controllers;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class LeaveApplicationService : ILeaveApplicationService
    {
        public List<LeaveApplicationDS> LeaveApplicationDetailsForDailyMultipleDays(int iEmpId, long dFromDate, long dToDate)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select dFromDate, dToDate, fDuration, iHalfDay from tPay_LeaveApplication
                  where iEmpId = @p0 and dFromDate <= @p2 and dToDate >= @p1 order by dFromDate", iEmpId, dFromDate, dToDate)
                .Select(r => new LeaveApplicationDS
                {
                    dFromDate = Helper.GetIntValue(r["dFromDate"]),
                    dToDate = Helper.GetIntValue(r["dToDate"]),
                    fDuration = r["fDuration"] == null ? 0 : Convert.ToSingle(r["fDuration"], CultureInfo.InvariantCulture),
                    iHalfDay = Helper.GetIntValue(r["iHalfDay"])
                }).ToList();
        }

        /// <summary>
        /// Unlike the single-employee query, this one loads every employee's overlapping leaves and
        /// keeps only those in lstEmpIds in memory. Rows stay ordered by employee and then by start
        /// date.
        /// </summary>
        public List<LeaveApplicationDS> NewLeaveApplicationDetails(List<int> lstEmpIds, long dFromDate, long dToDate)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select iEmpId, dFromDate, dToDate, fDuration, iHalfDay from tPay_LeaveApplication
                  where dFromDate <= @p1 and dToDate >= @p0 order by iEmpId, dFromDate", dFromDate, dToDate)
                .Where(r => lstEmpIds.Contains(Helper.GetIntValue(r["iEmpId"])))
                .Select(r => new LeaveApplicationDS
                {
                    iEmpId = Helper.GetIntValue(r["iEmpId"]),
                    dFromDate = Helper.GetIntValue(r["dFromDate"]),
                    dToDate = Helper.GetIntValue(r["dToDate"]),
                    fDuration = (float)Helper.GetDecimalValue(r["fDuration"]),
                    iHalfDay = Helper.GetIntValue(r["iHalfDay"])
                }).ToList();
        }

        /// <summary>
        /// Value carries the employee, Value2 the start date, Value3 the end date and Value1 the
        /// leave group type. When Value3 is not positive, the start date is used as the end date as
        /// well, giving a single-day check.
        /// </summary>
        public LeaveApplicationDS GetEligibilityLeavesInTimeCard(ValueNamePair request)
        {
            long dToDate = Helper.GetIntValue(request.Value3);
            LeaveApplicationView view = (LeaveApplicationView)new LeaveApplicationModel().GetInnerLoad(new List<ValueNamePair>
            {
                new ValueNamePair { Name = "iEmpId", Value = request.Value },
                new ValueNamePair { Name = "dFromDate", Value = request.Value2 },
                new ValueNamePair { Name = "dToDate", Value = dToDate > 0 ? request.Value3 : request.Value2 },
                new ValueNamePair { Name = "iLeaveGroupType", Value = request.Value1 }
            });
            // The balance reported is the first detail row's fUsedNow, so the inner load is
            // expected to yield at least one detail row.
            view.leaveApplicationDS.fBalance = view.LeaveApplication_DetailsViewList[0].fUsedNow;
            return view.leaveApplicationDS;
        }

        public int GetLOPGroupLeaves(int iLeaveGroupId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select iIsAnnualLeave from cPay_Leave_Details where iLeaveDetailsId = @p0", iLeaveGroupId);
            // Returns 1 only when the leave-details row exists and its iIsAnnualLeave flag is 1; a
            // missing row gives 0.
            return rows.Count > 0 && Helper.GetIntValue(rows[0]["iIsAnnualLeave"]) == 1 ? 1 : 0;
        }

        public int saveLeavesESS(LeaveApplicationDS leaveApplicationDS)
        {
            LeaveApplicationDS ds = leaveApplicationDS;
            // A non-positive dDate is replaced by today's date, and an empty sDocNo takes the next
            // document number. ScreenId 13 and RecordId 0 mark these pairs as a new record on that
            // screen.
            List<ValueNamePair> lstHeader = new List<ValueNamePair>
            {
                new ValueNamePair { Name = "iEmpId", Value = ds.iEmpId.ToString() },
                new ValueNamePair { Name = "dDate", Value = (ds.dDate > 0 ? ds.dDate : FPayDate.GetCurrentDate()).ToString() },
                new ValueNamePair { Name = "dFromDate", Value = ds.dFromDate.ToString() },
                new ValueNamePair { Name = "dToDate", Value = ds.dToDate.ToString() },
                new ValueNamePair { Name = "iHalfDay", Value = ds.iHalfDay.ToString() },
                new ValueNamePair { Name = "sDocNo", Value = string.IsNullOrEmpty(ds.sDocNo) ? new GeneralService().GetDocumentNo(0, LeaveApplicationModel.DocumentNoFieldId) : ds.sDocNo },
                new ValueNamePair { Name = "iLeaveGroupType", Value = ds.iLeaveGroupType.ToString() },
                new ValueNamePair { Name = "iPaymentType", Value = ds.iPaymentType.ToString() },
                new ValueNamePair { Name = "ContactNumber", Value = ds.sContactNumber },
                new ValueNamePair { Name = "SubEmployee", Value = ds.iSubEmployee.ToString() },
                new ValueNamePair { Name = "Address", Value = ds.sAddress },
                new ValueNamePair { Name = "ReasonForLeave", Value = ds.sReasonForLeave },
                new ValueNamePair { Name = "ScreenId", Value = "13" },
                new ValueNamePair { Name = "RecordId", Value = "0" }
            };
            // Any match from the duplicate check rejects the application with 0 before the view is
            // even built.
            if (new FormDesignController().Check_AlreadyAvailableData(lstHeader, 13, null).Count > 0)
                return 0;
            LeaveApplicationView view = (LeaveApplicationView)new LeaveApplicationModel().GetInnerLoad(lstHeader);
            view.IsValidate = true;
            // The final argument true validates every property, not only the required ones. Any
            // failure returns 0 and nothing is saved.
            if (!Validator.TryValidateObject(view, new ValidationContext(view), new List<ValidationResult>(), true))
                return 0;
            new LeaveApplicationModel().getSave(view);
            // The id assigned by getSave is copied back, so the caller's object carries it as well
            // as the return value.
            ds.iTransId = view.leaveApplicationDS.iTransId;
            return ds.iTransId;
        }
    }
}
