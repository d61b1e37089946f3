using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The leave application screen (13): loads an application (a LeaveApplicationView) from its header fields; getSave
    /// saves it.
    /// </summary>
    public class LeaveApplicationModel : RenderBase
    {
        public LeaveApplicationModel() : base(typeof(LeaveApplicationView))
        {
        }

        /// <summary>
        /// The document-number setting (cPay_DocumentNumber, type 0) of the leave applications.
        /// </summary>
        public const int DocumentNoFieldId = 76868;

        /// <summary>
        /// The LeaveApplicationView of the header fields (iEmpId, dDate, dFromDate, dToDate as int dates, iHalfDay,
        /// sDocNo, iLeaveGroupType, iPaymentType, ContactNumber, SubEmployee, Address, ReasonForLeave), not yet to be
        /// validated. The leave group must be one of the employee's at dFromDate; its component and balance make the
        /// detail row, and the days of leave leave out the weekly offs and public holidays the group excludes, and a
        /// half day for each half-day end.
        /// </summary>
        public object GetInnerLoad(List<ValueNamePair> lstHeader)
        {
            Func<string, string> value = name => lstHeader.Where(p => p.Name == name).Select(p => p.Value).FirstOrDefault();
            LeaveApplicationView view = new LeaveApplicationView { ScreenId = Helper.GetIntValue(value("ScreenId")), RecordId = Helper.GetIntValue(value("RecordId")) };
            LeaveApplicationDS ds = view.leaveApplicationDS;
            ds.iEmpId = Helper.GetIntValue(value("iEmpId"));
            ds.dDate = Helper.GetIntValue(value("dDate"));
            ds.dFromDate = Helper.GetIntValue(value("dFromDate"));
            ds.dToDate = Helper.GetIntValue(value("dToDate"));
            ds.iHalfDay = Helper.GetIntValue(value("iHalfDay"));
            ds.sDocNo = Helper.GetStringValue(value("sDocNo"));
            ds.iLeaveGroupType = Helper.GetIntValue(value("iLeaveGroupType"));
            ds.iPaymentType = Helper.GetIntValue(value("iPaymentType"));
            ds.sContactNumber = Helper.GetStringValue(value("ContactNumber"));
            ds.iSubEmployee = Helper.GetIntValue(value("SubEmployee"));
            ds.sAddress = Helper.GetStringValue(value("Address"));
            ds.sReasonForLeave = Helper.GetStringValue(value("ReasonForLeave"));

            LeaveGroup_DetailsDs group = Factory.GetObject<ILeave_DetailsRepository>("Leave_DetailsRepository")
                .FindBy_LeaveGrouping(null, ds.iEmpId, 0, ds.dFromDate).FirstOrDefault(p => p.iGroupId == ds.iLeaveGroupType);
            if (group == null)
                throw new ArgumentException("Leave group " + ds.iLeaveGroupType + " is not in the leave template of employee " + ds.iEmpId);
            ds.iLeaveType = group.iComponentId;
            view.LeaveApplication_DetailsViewList.Add(new LeaveApplication_DetailsView
            {
                iLeaveType = group.iComponentId,
                sLeaveName = group.sComponentName,
                iTotalLeaves = group.iTotalLeaves,
                fUsed = group.fUsed,
                fUsedNow = group.fBalance
            });

            IEmployeeRepository employees = Factory.GetObject<IEmployeeRepository>("EmployeeRepository");
            List<long> offs = group.bExcludeWeeklyOffs ? employees.getWeeklyOffs(ds.iEmpId, ds.dFromDate, ds.dToDate, 0, 0, 0) : new List<long>();
            List<long> holidays = group.bExcludePublicHolidays ? employees.getPublicHolidays(ds.iEmpId, ds.dFromDate, ds.dToDate, 0, 0, 0) : new List<long>();
            ds.fDuration = FPayDate.DateDiff(ds.dFromDate, ds.dToDate, DateInterval.Day) - offs.Union(holidays).Count();
            if (ds.fDuration > 0 && (ds.iHalfDay & 1) != 0)
                ds.fDuration -= 0.5f;
            if (ds.fDuration > 0 && (ds.iHalfDay & 2) != 0)
                ds.fDuration -= 0.5f;
            view.IsValidate = false;
            return view;
        }
    }
}
