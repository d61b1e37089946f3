using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    public class Priority_OverTimeRepository : IPriority_OverTimeRepository
    {
        public IEnumerable<Priority_OverTimeDS> FindBy(Priority_OverTimeDS oFilter, out string sError)
        {
            sError = string.Empty;
            try
            {
                return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                    "select iPriorityId, sType from cPay_Priority_OverTime where iPriorityId = @p0 order by iSequence", oFilter.iPriorityId)
                    .Select(r => new Priority_OverTimeDS { iPriorityId = Helper.GetIntValue(r["iPriorityId"]), sType = Helper.GetStringValue(r["sType"]) }).ToList();
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
                return new List<Priority_OverTimeDS>();
            }
        }
    }
}
