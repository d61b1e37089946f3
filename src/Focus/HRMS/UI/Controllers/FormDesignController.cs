using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Focus.HRMS.UI.Controllers
{
    /// <summary>
    /// The checks a screen runs on a record's header before it loads or saves it.
    /// </summary>
    public class FormDesignController
    {
        /// <summary>
        /// Whether the header repeats a record that is already there: for the leave application (screen 13) a leave
        /// of the employee overlapping dFromDate to dToDate, for the leave encashment (screen 15) an encashment of the
        /// employee in the pay period PaymentMonth; the record RecordId itself does not count. Screens without such
        /// a check pass. Read in the database of sCompanyCode (null: the logged-in company). Empty when it passes.
        /// </summary>
        public List<ValidationResult> Check_AlreadyAvailableData(List<ValueNamePair> lstHeader, int iScreenId, string sCompanyCode)
        {
            List<ValidationResult> results = new List<ValidationResult>();
            string sQuery, sMessage;
            object[] values;
            if (iScreenId == 13)
            {
                sQuery = "select count(*) as iCount from tPay_LeaveApplication where iEmpId = @p0 and dFromDate <= @p2 and dToDate >= @p1 and iTransId <> @p3";
                values = new object[] { Value(lstHeader, "iEmpId"), Value(lstHeader, "dFromDate"), Value(lstHeader, "dToDate"), Value(lstHeader, "RecordId") };
                sMessage = "Leaves already applied in this Dates";
            }
            else if (iScreenId == 15)
            {
                sQuery = "select count(*) as iCount from tPay_LeaveEncashment where iEmpId = @p0 and iPayFrequencyPeriodId = @p1 and iTransId <> @p2";
                values = new object[] { Value(lstHeader, "iEmpId"), Value(lstHeader, "PaymentMonth"), Value(lstHeader, "RecordId") };
                sMessage = "Leave already encashed in this pay period";
            }
            else
                return results;
            if (Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode ?? Helper.GetCompanyCode, sQuery, values)[0]["iCount"]) > 0)
                results.Add(new ValidationResult(sMessage));
            return results;
        }

        private static long Value(List<ValueNamePair> lstHeader, string sName)
        {
            return Helper.GetIntValue(lstHeader.Where(p => p.Name == sName).Select(p => p.Value).FirstOrDefault());
        }
    }
}
