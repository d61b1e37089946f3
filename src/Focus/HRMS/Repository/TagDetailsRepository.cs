/*
 * Reads module tag lists for the login company: TagDetails takes the tags of a pay group's latest
 * revision and FinPayrollTags the payroll-wide ones, both through Tags, which runs the query and
 * maps each row to its module and ERP module ids.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    public class TagDetailsRepository : ITagDetailsRepository
    {
        /// <summary>
        /// The tag set is the one of the pay group's latest revision (cPay_PayGroup_Details.iPayTagId).
        /// </summary>
        public IEnumerable<TagDetailsDS> TagDetails(int iPayGroupId, ref string sMessage)
        {
            // A pay group with no revision makes the subquery null, so no tags match and the list
            // is empty.
            return Tags(@"select iModuleId, iERPModuleId from cPay_PayTags_Details
                          where iPayTagId = (select top 1 iPayTagId from cPay_PayGroup_Details where iPayGroupId = @p0 order by dDateofRevision desc)
                          order by iSequence", ref sMessage, iPayGroupId);
        }

        public IEnumerable<TagDetailsDS> FinPayrollTags(ref string sMessage)
        {
            return Tags("select iModuleId, iERPModuleId from cPay_PayrollTags order by iSequence", ref sMessage);
        }

        /// <summary>
        /// On any failure the exception's message goes to sMessage and is logged, and an empty list
        /// is returned; on success sMessage is left as it was.
        /// </summary>
        private static List<TagDetailsDS> Tags(string sQuery, ref string sMessage, params object[] values)
        {
            try
            {
                return CommonMethodsRepository.Query(Helper.LoginCompanyCode, sQuery, values)
                    .Select(r => new TagDetailsDS { iModuleId = Helper.GetIntValue(r["iModuleId"]), iERPModuleId = Helper.GetIntValue(r["iERPModuleId"]) }).ToList();
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
                Logger.Error(ex);
                return new List<TagDetailsDS>();
            }
        }
    }
}
