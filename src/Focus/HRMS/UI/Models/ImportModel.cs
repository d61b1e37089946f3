using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The pay group and pay period lookups of the swipe import.
    /// </summary>
    public class ImportModel
    {
        /// <summary>
        /// The pay group of the employee's latest revision (muPay_Employee); 0 when the employee has none.
        /// </summary>
        public int GetPayGroupIdUsingEmpId(int iEmpId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select top 1 iPayGroup from muPay_Employee where iMasterId = @p0 order by iRevisionId desc", iEmpId);
            return rows.Count == 0 ? 0 : Helper.GetIntValue(rows[0]["iPayGroup"]);
        }

        /// <summary>
        /// The first period that overlaps dFromDate to dToDate in the pay frequency of the pay group's revision in
        /// force at dToDate; 0 when there is none.
        /// </summary>
        public int GetPayFrequencyPeriod(long dFromDate, long dToDate, int iPayGroupId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select top 1 p.iPayFrequencyPeriodId from cuPay_PayFrequencyPeriod_Details p
                  inner join cPay_PayGroup_Details g on g.iPayFrequencyId = p.iPayFrequencyId
                  where g.iPayGroupId = @p0 and g.dDateofRevision = (select max(dDateofRevision) from cPay_PayGroup_Details
                      where iPayGroupId = @p0 and dDateofRevision <= @p2)
                  and p.dFromDate <= @p2 and p.dToDate >= @p1
                  order by p.dFromDate", iPayGroupId, dFromDate, dToDate);
            return rows.Count == 0 ? 0 : Helper.GetIntValue(rows[0]["iPayFrequencyPeriodId"]);
        }
    }
}
