using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.UI.Models;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.UI.Controllers
{
    public class CommonController
    {
        /// <summary>
        /// A combo list as text (JSON of ID and Value, read back by Helper.GetComboListFromString): the records of the
        /// linked master when iLinkId is given, else the items of list iListType of tPay_ListMaster (their columns
        /// sValueMember and sDisplayMember, iTransId and sName when null) whose text contains the search key, within
        /// sCondition and data.cond.
        /// </summary>
        public string GetComboList(ComboData data, int iListType, string sCondition, int iLinkId, string sValueMember, string sDisplayMember)
        {
            List<IdValuePair<string>> items;
            string sFilter = string.Join(" and ", new[] { sCondition, data.cond }.Where(c => !string.IsNullOrEmpty(c)).Select(c => "(" + c + ")"));
            if (iLinkId > 0)
                items = new MastersModel(new ComboData { moduleid = iLinkId, searchkey = data.searchkey, cond = sFilter }).RenderMasters1();
            else
            {
                string sValue = sValueMember ?? "iTransId", sDisplay = sDisplayMember ?? "sName";
                string sQuery = "select " + sValue + " as iId, " + sDisplay + " as sName from tPay_ListMaster where iListType = @p0 and " + sDisplay + " like @p1";
                if (sFilter.Length > 0)
                    sQuery += " and " + sFilter;
                items = CommonMethodsRepository.Query(Helper.GetCompanyCode, sQuery + " order by " + sDisplay, iListType, "%" + data.searchkey + "%")
                    .Select(r => new IdValuePair<string> { ID = Helper.GetIntValue(r["iId"]), sID = Helper.GetStringValue(r["iId"]), Value = Helper.GetStringValue(r["sName"]) })
                    .ToList();
            }
            return Helper.ObjectToJSON(items);
        }
    }
}
