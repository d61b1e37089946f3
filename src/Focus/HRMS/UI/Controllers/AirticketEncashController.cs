using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;

namespace Focus.HRMS.UI.Controllers
{
    /// <summary>
    /// The lookups of the encashment screens.
    /// </summary>
    public class AirticketEncashController
    {
        /// <summary>
        /// The pay frequency, as text, of the employee's pay group as in force at dDate (the employee's revision and
        /// the pay group's each the latest on or before dDate); "0" when there is none. iPage does not narrow it.
        /// </summary>
        public string GetPayFRequencyId(int iEmpId, long dDate, int iPage)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"select PGD.iPayFrequencyId from muPay_Employee E
                  inner join cPay_PayGroup_Details PGD on PGD.iPayGroupId = E.iPayGroup and PGD.dDateofRevision = (select max(dDateofRevision)
                      from cPay_PayGroup_Details where iPayGroupId = E.iPayGroup and dDateofRevision <= @p1)
                  where E.iMasterId = @p0 and E.iRevisionId = (select max(iRevisionId) from muPay_Employee
                      where iMasterId = @p0 and isnull(iRevisionDate, 0) <= @p1)", iEmpId, dDate);
            return rows.Count == 0 ? "0" : Helper.GetIntValue(rows[0]["iPayFrequencyId"]).ToString();
        }
    }
}
