/*
 * Builds display/value lookup lists for layout fields whose options come from other tables, and
 * fetches a few related values. Each list method gets a LayoutRepository from Factory and asks it
 * for entries keyed by table name, holding a display column and a value column. It turns the last
 * entry into a SELECT DISTINCT query, with extra filters for some field ids and tables. It then
 * hands the columns and query to getExternalValues. The other methods pass their arguments
 * straight to the repository and return its result.
 */
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using System.Web;


namespace HrmsApi.Models
{
    /// <summary>
    /// Static helpers that map a field id or link master id to a dictionary of options read from an
    /// external table.
    /// </summary>
    public class ExternalMembers
    {
        public int iFieldid { get; set; }
        public string sablename { get; set; }

        /// <summary>
        /// Returns an empty dictionary when the repository yields no entries or any of the display
        /// column, value column or query is empty.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> getExternalDisplayandValueMembers(int iFieldid)
        {
            Dictionary<string, string> valuelist = new Dictionary<string, string>();

            string sValue = string.Empty, sDisplay = string.Empty, sQuery = string.Empty;

            Focus.HRMS.Repository.LayoutRepository _objLayoutRepository = Factory.GetObject<LayoutRepository>("LayoutRepository");


            // Each pass overwrites sDisplay, sValue and sQuery, so only the last entry the
            // repository yields is queried; earlier entries are discarded.
            foreach (var item in _objLayoutRepository.getExternalDisplayandValueFields(iFieldid))
            {
                sDisplay = item.Value.Item1;
                sValue = item.Value.Item2;
                // These two checks compare the table name case-sensitively and need both the exact
                // field id and the exact table name. For example, field 301594 on vmPay_Employee
                // leaves out rows whose iEmployeeStatus is 62 or 64.
                if (iFieldid == 301594 && item.Key == "vmPay_Employee")
                {
                    sQuery = "select DISTINCT " + item.Value.Item1 + " , " + item.Value.Item2 + " from " + item.Key + " where iEmployeeStatus not in (62 ,64) ";
                }
                else if (iFieldid == 302777 && item.Key == "cPay_PayGroup")
                {
                    sQuery = "select DISTINCT " + item.Value.Item1 + " , " + item.Value.Item2 + " from " + item.Key + "  where isnull(bHidePayGroup,0)!= 1 ";
                }
                else if (iFieldid == 75457 && item.Key.ToLower() == "mpay_employee")
                {
                    sQuery = "select DISTINCT " + item.Value.Item1 + " , " + item.Value.Item2 + " from " + item.Key + " where istatus != 5 ";
                }
                else if (item.Key.ToLower() == "mpay_employee")
                {
                    sQuery = "select DISTINCT " + item.Value.Item1 + " , " + item.Value.Item2 + " from " + item.Key + " where istatus != 5 ";
                }
                else
                {

                    // Unfiltered case: for entry key T with columns D and V the query is "select
                    // DISTINCT D , V from T".
                    sQuery = "select DISTINCT " + item.Value.Item1 + " , " + item.Value.Item2 + " from " + item.Key;
                }



            }
            // All three strings must be non-empty before the repository is queried.
            if (!string.IsNullOrEmpty(sDisplay) && !string.IsNullOrEmpty(sValue) && !string.IsNullOrEmpty(sQuery))
            {
                valuelist = _objLayoutRepository.getExternalValues(sDisplay, sValue, sQuery);
            }
            return valuelist;
        }

        /// <summary>
        /// Looks up the columns by link master id rather than field id and never adds a WHERE
        /// clause.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> getExternalDisplayandValueMembers2(int iLinkMasterid)
        {
            Dictionary<string, string> valuelist = new Dictionary<string, string>();

            string sValue = string.Empty, sDisplay = string.Empty, sQuery = string.Empty;

            Focus.HRMS.Repository.LayoutRepository _objLayoutRepository = Factory.GetObject<LayoutRepository>("LayoutRepository");


            foreach (var item in _objLayoutRepository.getExternalDisplaymembers2(iLinkMasterid))
            {
                sDisplay = item.Value.Item1;
                sValue = item.Value.Item2;
                sQuery = "select DISTINCT " + item.Value.Item1 + " , " + item.Value.Item2 + " from " + item.Key;


            }
            if (!string.IsNullOrEmpty(sDisplay) && !string.IsNullOrEmpty(sValue) && !string.IsNullOrEmpty(sQuery))
            {
                valuelist = _objLayoutRepository.getExternalValues(sDisplay, sValue, sQuery);
            }
            // For link master 2005 a blank option keyed "0" is put first, followed by the fetched
            // items in their enumeration order.
            if (iLinkMasterid == 2005)
            {
                Dictionary<string, string> valuelistWithBlank = new Dictionary<string, string>();
                valuelistWithBlank.Add("0", "");
                // Dictionary.Add throws ArgumentException if the fetched list already has the key
                // "0", because "0" was added just above.
                foreach(var item in valuelist)
                {
                    valuelistWithBlank.Add(item.Key, item.Value);
                }
                valuelist = valuelistWithBlank;
            }
            return valuelist;
        }

        /// <summary>
        /// Same shape as getExternalDisplayandValueMembers but reads the columns through
        /// getExternalDisplayandValueFields2. Only the 301594 and 302777 filters apply, with no
        /// mPay_Employee istatus filter.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> getExternalMembers(int iFieldid)
        {
            Dictionary<string, string> valuelist = new Dictionary<string, string>();

            string sValue = string.Empty, sDisplay = string.Empty, sQuery = string.Empty;

            Focus.HRMS.Repository.LayoutRepository _objLayoutRepository = Factory.GetObject<LayoutRepository>("LayoutRepository");


            foreach (var item in _objLayoutRepository.getExternalDisplayandValueFields2(iFieldid))
            {
                sDisplay = item.Value.Item1;
                sValue = item.Value.Item2;
                if (iFieldid == 301594 && item.Key == "vmPay_Employee")
                {
                    sQuery = "select DISTINCT " + item.Value.Item1 + " , " + item.Value.Item2 + " from " + item.Key + " where iEmployeeStatus not in (62 ,64) ";
                }
                else if (iFieldid == 302777 && item.Key == "cPay_PayGroup")
                {
                    // Field 302777 on cPay_PayGroup leaves out pay groups whose bHidePayGroup is
                    // 1, and a NULL flag counts as 0, so those rows are kept.
                    sQuery = "select DISTINCT " + item.Value.Item1 + " , " + item.Value.Item2 + " from " + item.Key + "  where isnull(bHidePayGroup,0)!= 1 ";
                }
                else
                {

                    sQuery = "select DISTINCT " + item.Value.Item1 + " , " + item.Value.Item2 + " from " + item.Key;
                }



            }
            if (!string.IsNullOrEmpty(sDisplay) && !string.IsNullOrEmpty(sValue) && !string.IsNullOrEmpty(sQuery))
            {
                valuelist = _objLayoutRepository.getExternalValues(sDisplay, sValue, sQuery);
            }
            return valuelist;
        }

        /// <summary>
        /// Gets its entries from getPayTagsDisplayandValueMembers and always builds the unfiltered
        /// query, then uses the same getExternalValues call as the other list methods.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> getPayTagsDisplayandValueMembers(int iFieldid)
        {
            Dictionary<string, string> valuelist = new Dictionary<string, string>();

            string sValue = string.Empty, sDisplay = string.Empty, sQuery = string.Empty;

            Focus.HRMS.Repository.LayoutRepository _objLayoutRepository = Factory.GetObject<LayoutRepository>("LayoutRepository");


            foreach (var item in _objLayoutRepository.getPayTagsDisplayandValueMembers(iFieldid))
            {
                sDisplay = item.Value.Item1;
                sValue = item.Value.Item2;
                sQuery = "select DISTINCT " + item.Value.Item1 + " , " + item.Value.Item2 + " from " + item.Key;
            }
            if (!string.IsNullOrEmpty(sDisplay) && !string.IsNullOrEmpty(sValue) && !string.IsNullOrEmpty(sQuery))
            {
                valuelist = _objLayoutRepository.getExternalValues(sDisplay, sValue, sQuery);
            }
            return valuelist;
        }

        /// <summary>
        /// Returns the repository's default member for the field as a string, with no processing
        /// here.
        /// </summary>
        public static string getExternalsDefaultValue(int iFieldid)
        {
            Focus.HRMS.Repository.LayoutRepository _objLayoutRepository = Factory.GetObject<LayoutRepository>("LayoutRepository");
            return _objLayoutRepository.getsDefaultMember(iFieldid);
        }
    }

    /// <summary>
    /// Properties name a table and up to four fields. The static lookup below takes its own
    /// parameters and does not read them.
    /// </summary>
    public class MasterBodyData
    {
        public string sTableName { get; set; }
        public string sField1 { get; set; }
        public string sField2 { get; set; }
        public string sField3 { get; set; }
        public string sField4 { get; set; }


        /// <summary>
        /// Only sTableName and sField1 are required; the other fields default to null and are
        /// passed to getMasterBodyData as they are, which returns names mapped to integers.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, int> getMasterBodyData
            (string sTableName, string sField1, string sField2 = null, string sField3 = null, string sField4 = null)
        {
            Focus.HRMS.Repository.LayoutRepository _objLayoutRepository = Factory.GetObject<LayoutRepository>("LayoutRepository");
            return _objLayoutRepository.getMasterBodyData(sTableName, sField1, sField2, sField3, sField4);
        }
    }



}
