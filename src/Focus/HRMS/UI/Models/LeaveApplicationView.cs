using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A leave application (screen 13) as loaded for saving: the application and the balance of its leave component.
    /// Validate checks it only once IsValidate is set.
    /// </summary>
    public class LeaveApplicationView : FormBase, IValidatableObject
    {
        public LeaveApplicationView()
        {
            leaveApplicationDS = new LeaveApplicationDS();
            LeaveApplication_DetailsViewList = new List<LeaveApplication_DetailsView>();
        }

        public LeaveApplicationDS leaveApplicationDS { get; private set; }

        public List<LeaveApplication_DetailsView> LeaveApplication_DetailsViewList { get; set; }

        /// <summary>
        /// The dates must be days, the first not after the last, with days of leave between them, and no more of
        /// them than the balance.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (!IsValidate)
                yield break;
            LeaveApplicationDS ds = leaveApplicationDS;
            if (FPayDate.IntToDate(ds.dFromDate) == null || FPayDate.IntToDate(ds.dToDate) == null)
                yield return new ValidationResult("From date and To date must be dates", new[] { "dFromDate" });
            else if (ds.dFromDate > ds.dToDate)
                yield return new ValidationResult("From date can not be after To date", new[] { "dFromDate" });
            else if (ds.fDuration <= 0)
                yield return new ValidationResult("There are no days of leave in the selected dates", new[] { "fDuration" });
            else if (LeaveApplication_DetailsViewList.Count > 0 && ds.fDuration > LeaveApplication_DetailsViewList[0].fUsedNow)
                yield return new ValidationResult("Leave days can not be more than the balance of " + LeaveApplication_DetailsViewList[0].fUsedNow,
                    new[] { "fDuration" });
        }

        /// <summary>
        /// Saves the application as a new one (its id into leaveApplicationDS.iTransId) and moves the leave applications'
        /// document number past its own; 1 when it is saved.
        /// </summary>
        public override int Save()
        {
            LeaveApplicationDS ds = leaveApplicationDS;
            ds.iTransId = Helper.GetIntValue(CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"insert into tPay_LeaveApplication (iEmpId, dFromDate, dToDate, fDuration, iHalfDay, sDocNo, dDate, iLeaveType, iLeaveGroupType,
                  iPaymentType, sContactNumber, iSubEmployee, sAddress, sReasonForLeave, bIsExcelPlugIn)
                  values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14); select scope_identity() as iTransId",
                ds.iEmpId, ds.dFromDate, ds.dToDate, ds.fDuration, ds.iHalfDay, ds.sDocNo, ds.dDate, ds.iLeaveType, ds.iLeaveGroupType,
                ds.iPaymentType, ds.sContactNumber, ds.iSubEmployee, ds.sAddress, ds.sReasonForLeave, ds.bIsExcelPlugIn)[0]["iTransId"]);
            CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "update cPay_DocumentNumber set iNextNo = @p0 + 1 where iTypeId = 0 and iFieldId = @p1 and iNextNo <= @p0",
                Helper.GetIntValue(ds.sDocNo), LeaveApplicationModel.DocumentNoFieldId);
            return 1;
        }
    }
}
