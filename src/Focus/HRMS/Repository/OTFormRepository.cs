/*
 * Gathers the comp-off overtime entries dated between dFromDate and dToDate inclusive for the
 * given employees, grouped by employee.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Focus.HRMS.Repository
{
    public class OTFormRepository : IOTFormRepository
    {
        public Dictionary<int, List<OTFormDS>> FindCompOffsFromOTForm_New(List<int> lstEmpIds, long dFromDate, long dToDate)
        {
            // The query reads every employee's comp-off rows, and lstEmpIds filters them in
            // memory. Each list stays in date order. An employee with no entries gets no key
            // rather than an empty list.
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select iEmpId, dDate, fHours from tPay_OTForm where bCompOff = 1 and dDate between @p0 and @p1 order by dDate", dFromDate, dToDate)
                .Select(r => new OTFormDS
                {
                    iEmpId = Helper.GetIntValue(r["iEmpId"]),
                    dDate = Helper.GetIntValue(r["dDate"]),
                    fHours = Convert.ToSingle(Helper.GetDecimalValue(r["fHours"]), CultureInfo.InvariantCulture)
                })
                .Where(f => lstEmpIds.Contains(f.iEmpId)).GroupBy(f => f.iEmpId).ToDictionary(g => g.Key, g => g.ToList());
        }
    }
}
