using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The leave encashment screen (15): the components an employee can encash, and the encashment (a LeaveEncashView)
    /// loaded from its header fields; getSave saves it.
    /// </summary>
    public class LeaveEncashmentModel : RenderBase
    {
        public LeaveEncashmentModel() : base(typeof(LeaveEncashView))
        {
        }

        /// <summary>
        /// The document-number setting (cPay_DocumentNumber, type 0) of the leave encashments.
        /// </summary>
        public const int DocumentNoFieldId = 76869;

        /// <summary>
        /// A new encashment of the employee at dDate in the pay period, with one row, page iPage of iPageSize rows,
        /// for each encashable leave component the employee has a balance of. sQuery, the payroll types and iRecordId
        /// do not narrow the rows.
        /// </summary>
        public LeaveEncashView GetLeaveEncahDetails(int iEmpId, long dDate, int iPage, int iPageSize, long dPeriodFrom, long dPeriodTo, string sQuery,
            string sDocNo, int iPayFrequencyPeriodId, PayrollType payrollType, PayrollRefType payrollRefType, int iPaymentType, int iRecordId)
        {
            LeaveEncashView view = Load(iEmpId, dDate, iPayFrequencyPeriodId, dPeriodFrom, dPeriodTo, sDocNo, iPaymentType, string.Empty);
            view.LeaveEncash_DetailsViewList = view.LeaveEncash_DetailsViewList.Where(p => p.fBalance > 0).Skip(iPage * iPageSize).Take(iPageSize).ToList();
            return view;
        }

        /// <summary>
        /// The LeaveEncashView of the header fields (iEmpId, dDate as an int date or a date's text, PaymentMonth the pay
        /// period, sDocNo, iPaymentType, sRemarks), with a row for each encashable leave component of the employee,
        /// not yet to be validated.
        /// </summary>
        public object GetInnerLoad(List<ValueNamePair> lstHeader)
        {
            Func<string, string> value = name => lstHeader.Where(p => p.Name == name).Select(p => p.Value).FirstOrDefault();
            int iPayFrequencyPeriodId = Helper.GetIntValue(value("PaymentMonth"));
            List<RowValue> period = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select dFromDate, dToDate from cuPay_PayFrequencyPeriod_Details where iPayFrequencyPeriodId = @p0", iPayFrequencyPeriodId);
            LeaveEncashView view = Load(Helper.GetIntValue(value("iEmpId")), ToIntDate(value("dDate")), period.Count == 0 ? 0 : iPayFrequencyPeriodId,
                period.Count == 0 ? 0 : Helper.GetIntValue(period[0]["dFromDate"]), period.Count == 0 ? 0 : Helper.GetIntValue(period[0]["dToDate"]),
                Helper.GetStringValue(value("sDocNo")), Helper.GetIntValue(value("iPaymentType")), Helper.GetStringValue(value("sRemarks")));
            view.ScreenId = Helper.GetIntValue(value("ScreenId"));
            view.RecordId = Helper.GetIntValue(value("RecordId"));
            return view;
        }

        /// <summary>
        /// The encashment with a row for each leave component the employee may encash (its first encashable leave
        /// group at dDate).
        /// </summary>
        private static LeaveEncashView Load(int iEmpId, long dDate, int iPayFrequencyPeriodId, long dPeriodFrom, long dPeriodTo, string sDocNo, int iPaymentType, string sRemarks)
        {
            LeaveEncashView view = new LeaveEncashView();
            view.leaveEncashDS = new LeaveEncashDS
            {
                iEmpId = iEmpId,
                dDate = dDate,
                iPayFrequencyPeriodId = iPayFrequencyPeriodId,
                dPeriodFrom = dPeriodFrom,
                dPeriodTo = dPeriodTo,
                sDocNo = sDocNo,
                iPaymentType = iPaymentType,
                sRemarks = sRemarks
            };
            view.LeaveEncash_DetailsViewList = Factory.GetObject<ILeave_DetailsRepository>("Leave_DetailsRepository").FindBy_LeaveGrouping(null, iEmpId, 0, dDate)
                .Where(p => p.bEncashable).GroupBy(p => p.iComponentId).Select(p => p.First())
                .Select(p => new LeaveEncash_DetailsView { iLeaveType = p.iComponentId, sLeaveName = p.sComponentName, fTotalLeaves = p.iTotalLeaves, fUsed = p.fUsed, fBalance = p.fBalance })
                .ToList();
            view.IsValidate = false;
            return view;
        }

        /// <summary>
        /// The int date of an int date's text or of a date's text; 0 for anything else.
        /// </summary>
        private static long ToIntDate(string sDate)
        {
            long iDate;
            DateTime date;
            if (long.TryParse(sDate, out iDate))
                return iDate;
            return DateTime.TryParse(sDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? FPayDate.DateToInt(date) : 0;
        }
    }
}
