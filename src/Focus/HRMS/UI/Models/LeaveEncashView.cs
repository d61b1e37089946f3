using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A leave encashment (screen 15): the document and the employee's encashable leave components. Validate checks it
    /// only once IsValidate is set.
    /// </summary>
    public class LeaveEncashView : FormBase, IValidatableObject
    {
        public LeaveEncashView()
        {
            leaveEncashDS = new LeaveEncashDS();
            LeaveEncash_DetailsViewList = new List<LeaveEncash_DetailsView>();
        }

        public LeaveEncashDS leaveEncashDS { get; set; }

        public List<LeaveEncash_DetailsView> LeaveEncash_DetailsViewList { get; set; }

        /// <summary>
        /// The encashment needs a pay period and days to encash; no component's days may be negative or more than
        /// its balance. One result per failure.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (!IsValidate)
                yield break;
            if (leaveEncashDS.iPayFrequencyPeriodId == 0)
                yield return new ValidationResult("The pay period is missing", new[] { "PaymentMonth" });
            for (int i = 0; i < LeaveEncash_DetailsViewList.Count; i++)
            {
                LeaveEncash_DetailsView row = LeaveEncash_DetailsViewList[i];
                if (row.fEncash < 0)
                    yield return new ValidationResult(row.sLeaveName + ": the days to encash can not be negative", new[] { "LeaveEncash_DetailsViewList[" + i + "].fEncash" });
                else if (row.fEncash > row.fBalance)
                    yield return new ValidationResult(row.sLeaveName + ": the days to encash can not be more than the balance of " + row.fBalance,
                        new[] { "LeaveEncash_DetailsViewList[" + i + "].fEncash" });
            }
            if (!LeaveEncash_DetailsViewList.Any(p => p.fEncash > 0))
                yield return new ValidationResult("There are no days to encash", new[] { "LeaveEncash_DetailsViewList" });
        }

        /// <summary>
        /// Saves the encashment as a new one (its id into leaveEncashDS.iTransId) with the components that have days to
        /// encash, and moves the leave encashments' document number past its own; 1 when it is saved.
        /// </summary>
        public override int Save()
        {
            LeaveEncashDS ds = leaveEncashDS;
            ds.iTransId = Helper.GetIntValue(CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"insert into tPay_LeaveEncashment (sDocNo, iEmpId, dDate, iPayFrequencyPeriodId, iPaymentType, sRemarks)
                  values (@p0, @p1, @p2, @p3, @p4, @p5); select scope_identity() as iTransId",
                ds.sDocNo, ds.iEmpId, ds.dDate, ds.iPayFrequencyPeriodId, ds.iPaymentType, ds.sRemarks)[0]["iTransId"]);
            foreach (LeaveEncash_DetailsView row in LeaveEncash_DetailsViewList.Where(p => p.fEncash > 0))
                CommonMethodsRepository.Query(Helper.GetCompanyCode, "insert into tPay_LeaveEncashment_Details (iTransId, iLeaveType, fEncash) values (@p0, @p1, @p2)",
                    ds.iTransId, row.iLeaveType, row.fEncash);
            CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "update cPay_DocumentNumber set iNextNo = @p0 + 1 where iTypeId = 0 and iFieldId = @p1 and iNextNo <= @p0",
                Helper.GetIntValue(ds.sDocNo), LeaveEncashmentModel.DocumentNoFieldId);
            return 1;
        }
    }
}
