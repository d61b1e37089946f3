using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// Deletes records of layout-driven screens: the header row and its grid rows.
    /// </summary>
    public class FormDesignModel
    {
        /// <summary>
        /// Deletes the record; 1 when it is deleted, else 0 with the reason in sErrorMsg.
        /// </summary>
        public int GetDeleteTransaction(int iModuleId, int iRecordId, ref string sErrorMsg)
        {
            string sCompanyCode = Helper.GetCompanyCode;
            LayoutDS layout = Factory.GetObject<ILayoutService>("LayoutService").GetDefaultLayout(iModuleId);
            if (layout == null || layout.headerPageViewFieldDS.Count == 0)
            {
                sErrorMsg = "Module " + iModuleId + " has no layout";
                return 0;
            }
            string sHeaderTable = layout.headerPageViewFieldDS[0].sTableName;
            if (Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode, "select count(*) as iCount from " + sHeaderTable + " where iTransId = @p0",
                iRecordId)[0]["iCount"]) == 0)
            {
                sErrorMsg = "Record " + iRecordId + " not found";
                return 0;
            }
            foreach (string sBodyTable in layout.bodyPageViewFieldDS.Select(f => f.sTableName).Distinct())
                CommonMethodsRepository.Query(sCompanyCode, "delete from " + sBodyTable + " where iTransId = @p0", iRecordId);
            CommonMethodsRepository.Query(sCompanyCode, "delete from " + sHeaderTable + " where iTransId = @p0", iRecordId);
            return 1;
        }

        /// <summary>
        /// Deletes the records of the comma-separated ids; returns how many were deleted, with the reasons of the
        /// others in sErrorMsg.
        /// </summary>
        public int GetDeleteTransactions(int iModuleId, string csvRecordIds, ref string sErrorMsg)
        {
            int iDeleted = 0;
            List<string> errors = new List<string>();
            foreach (string sRecordId in (csvRecordIds ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                string sError = string.Empty;
                if (GetDeleteTransaction(iModuleId, Helper.GetIntValue(sRecordId.Trim()), ref sError) > 0)
                    iDeleted++;
                else
                    errors.Add(sError);
            }
            sErrorMsg = string.Join(", ", errors);
            return iDeleted;
        }
    }
}
