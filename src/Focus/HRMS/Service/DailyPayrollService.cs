using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class DailyPayrollService : IDailyPayrollService
    {
        /// <summary>
        /// The tag set is the one of the pay group's latest revision (cPay_PayGroup_Details.iPayTagId).
        /// </summary>
        public List<TagDetailsDS> PagTagDetails(int iPayGroupId)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select t.iModuleId, t.iERPModuleId from cPay_PayTags_Details t
                  where t.iPayTagId = (select top 1 iPayTagId from cPay_PayGroup_Details where iPayGroupId = @p0 order by dDateofRevision desc)
                  order by t.iSequence", iPayGroupId)
                .Select(r => new TagDetailsDS { iModuleId = Helper.GetIntValue(r["iModuleId"]), iERPModuleId = Helper.GetIntValue(r["iERPModuleId"]) }).ToList();
        }

        /// <summary>
        /// The values are the employee's latest ones on or before dDate (mPay_EmployeeTags), read in the database of
        /// sCompanyCode (null: the logged-in company); the tag set is the one of the pay group's revision in force at
        /// dDate.
        /// </summary>
        public List<string> LoadTagDetails(int iEmpId, long dDate, int iPayGroupId, string sCompanyCode = null)
        {
            return CommonMethodsRepository.Query(sCompanyCode ?? Helper.LoginCompanyCode,
                @"select (select top 1 v.sValue from mPay_EmployeeTags v where v.iMasterId = @p0 and v.iModuleId = t.iModuleId and v.dDateofRevision <= @p1
                          order by v.dDateofRevision desc) sValue
                  from cPay_PayTags_Details t
                  where t.iPayTagId = (select top 1 iPayTagId from cPay_PayGroup_Details where iPayGroupId = @p2 and dDateofRevision <= @p1
                                       order by dDateofRevision desc)
                  order by t.iSequence", iEmpId, dDate, iPayGroupId)
                .Select(r => r["sValue"] == null ? "0" : Helper.GetStringValue(r["sValue"])).ToList();
        }
    }
}
