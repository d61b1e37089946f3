using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HrmsApi.Models
{
    /// <summary>
    /// The list (main) view of the screen behind a menu: the columns of the screen's default list layout
    /// (cPay_Layout, iLayoutType 1), read from the table of its fields, newest record first.
    /// </summary>
    public class MainViewModel
    {
        private const int PageSize = 30;

        /// <summary>
        /// The self-service tab (details["EssTabType"]) of the login's own records.
        /// </summary>
        private const int MyRecords = 1;

        /// <summary>
        /// The self-service tab of the records of the employees who report to the login's employee.
        /// </summary>
        private const int TeamRecords = 2;

        public MainViewDS mainViewDS { get; private set; }

        private static List<RowValue> Query(string sQuery, params object[] values)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, sQuery, values);
        }

        /// <summary>
        /// Loads page iPageNumber (from 1) of the main view of the screen behind the menu; details["EssTabType"]
        /// narrows it to the login's own records (1) or to those of the employees who report to the login (2).
        /// </summary>
        public void Load(int iMenuId, int iPageNumber, Dictionary<string, object> details)
        {
            List<RowValue> menus = Query("select iModuleId from cPay_Menus where iMenuId = @p0", iMenuId);
            if (menus.Count == 0)
                throw new ArgumentException("No menu has the id " + iMenuId + ".");
            int iModuleId = Helper.GetIntValue(menus[0]["iModuleId"]);
            List<RowValue> layouts = Query("select iLayoutId from cPay_Layout where iModuleId = @p0 and iLayoutType = 1 and bIsDefault = 1 order by iLayoutId", iModuleId);
            if (layouts.Count == 0)
                throw new InvalidOperationException("The screen of menu " + iMenuId + " has no main view.");
            List<RowValue> columns = Query(@"select f.sFieldName, f.sCaption, f.sTableName from cPay_PageViewField pf
                inner join vPay_Fields f on f.iFieldId = pf.iFieldId and f.iLanguageId = 0
                where pf.iLayoutId = @p0 order by pf.iColIndex", layouts[0]["iLayoutId"]);
            if (columns.Count == 0)
                throw new InvalidOperationException("The main view of menu " + iMenuId + " has no columns.");
            string sTableName = Helper.GetStringValue(columns[0]["sTableName"]);
            columns = columns.Where(c => Helper.GetStringValue(c["sTableName"]) == sTableName).ToList();
            string sColumns = string.Join(", ", columns.Select(c => Helper.GetStringValue(c["sFieldName"])));

            string sWhere = "1 = 1";
            object essTabType;
            if (details != null && details.TryGetValue("EssTabType", out essTabType))
            {
                if (Helper.GetIntValue(essTabType) == MyRecords)
                    sWhere = "iEmpId = @p0";
                else if (Helper.GetIntValue(essTabType) == TeamRecords)
                    sWhere = @"iEmpId in (select r.iMasterId from muPay_Employee r where r.iReportingTo = @p0
                        and r.iRevisionId = (select max(x.iRevisionId) from muPay_Employee x where x.iMasterId = r.iMasterId))";
            }
            int iFirst = (iPageNumber - 1) * PageSize;
            mainViewDS = new MainViewDS
            {
                iMenuId = iMenuId,
                iModuleId = iModuleId,
                iPageNumber = iPageNumber,
                iTotalRecords = Helper.GetIntValue(Query("select count(*) iCount from " + sTableName + " where " + sWhere, Helper.LoginEmpId)[0]["iCount"]),
                lstColumns = columns.Select(c => new CommonDS { ID = Helper.GetStringValue(c["sFieldName"]), Value = Helper.GetStringValue(c["sCaption"]) }).ToList(),
                lstRows = Query(string.Format(@"select iTransId, {0} from (
                        select iTransId, {0}, row_number() over (order by iTransId desc) iRowNo from {1} where {2}
                    ) v where iRowNo > @p1 and iRowNo <= @p2 order by iRowNo", sColumns, sTableName, sWhere),
                    Helper.LoginEmpId, iFirst, iFirst + PageSize)
            };
        }
    }
}
