/*
 * Reads the overtime types of one priority from cPay_Priority_OverTime and returns them as
 * Priority_OverTimeDS items in their iSequence order.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    public class Priority_OverTimeRepository : IPriority_OverTimeRepository
    {
        public IEnumerable<Priority_OverTimeDS> FindBy(Priority_OverTimeDS oFilter, out string sError)
        {
            // Only oFilter.iPriorityId is used as a filter; sError comes back from
            // GetRowValuesDirect.
            return new CommonMethodsRepository().GetRowValuesDirect(
                    "select iPriorityId, sType from cPay_Priority_OverTime where iPriorityId = @p0 order by iSequence",
                    Helper.LoginCompanyCode, out sError, new object[] { oFilter.iPriorityId })
                .Select(r => new Priority_OverTimeDS { iPriorityId = Helper.GetIntValue(r["iPriorityId"]), sType = Helper.GetStringValue(r["sType"]) }).ToList();
        }
    }
}
