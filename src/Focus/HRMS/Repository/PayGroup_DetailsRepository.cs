/*
 * Reads the revisions of one pay group from cPay_PayGroup_Details for the login company and maps
 * each row onto a PayGroup_DetailsDS.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    public class PayGroup_DetailsRepository : IPayGroup_DetailsRepository
    {
        public IEnumerable<PayGroup_DetailsDS> FindBy(PayGroup_DetailsDS oFilter, out string sError)
        {
            // Only oFilter.iPayGroupId filters the rows, and they come newest dDateofRevision
            // first, so the first item is the latest revision; sError is whatever
            // GetRowValuesDirect reports.
            return new CommonMethodsRepository().GetRowValuesDirect(
                    "select * from cPay_PayGroup_Details where iPayGroupId = @p0 order by dDateofRevision desc",
                    Helper.LoginCompanyCode, out sError, new object[] { oFilter.iPayGroupId })
                .Select(r => new PayGroup_DetailsDS
                {
                    iPayGroupId = Helper.GetIntValue(r["iPayGroupId"]),
                    dDateofRevision = Helper.GetIntValue(r["dDateofRevision"]),
                    iPayFrequencyId = Helper.GetIntValue(r["iPayFrequencyId"]),
                    iPayTagId = Helper.GetIntValue(r["iPayTagId"]),
                    iDailyInputID = Helper.GetIntValue(r["iDailyInputId"]),
                    iPriorityId = Helper.GetIntValue(r["iPriorityId"])
                }).ToList();
        }
    }
}
