/*
 * Builds the employee master's fields for one tab, each with its value for one employee. It first
 * reads the tab's field definitions from vPay_Fields. Then, for each field that names a table, it
 * loads that table's rows for the employee once and caches them by table name, so fields that
 * share a table share one query. Rows of tables that have an iRevisionId column are kept only at
 * the requested revision. The list comes back under a single "Fields" key, in iFieldId order.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.UI.Controllers
{
    /// <summary>
    /// The employee master's fields and values, by tab.
    /// </summary>
    public class EmployeeApiController
    {
        /// <summary>
        /// The fields of the employee master on the tab (vPay_Fields.iTabId), under "Fields", each with its value
        /// for the employee: read from the field's table, at the revision when the table keeps revisions
        /// (iRevisionId); a grid's value is its rows.
        /// </summary>
        public object getMasterFieldsByGroupId(int iEmpId, int iRevisionId, int iTabId)
        {
            string sCompanyCode = Helper.GetCompanyCode;
            // Only definitions with iLanguageId 0 are read; @p0 and @p1 bind, in the order passed,
            // to the Employee module id and the tab id.
            List<RowValue> definitions = CommonMethodsRepository.Query(sCompanyCode,
                @"select iFieldId, sFieldName, sCaption, sTableName, iDataTypeId, bTableType, bHidden from vPay_Fields
                where iTypeId = @p0 and iTabId = @p1 and iLanguageId = 0 order by iFieldId", (int)CustomModules.Employee, iTabId);
            // Rows by table name, shared by all fields of this call; it lasts only for this
            // request.
            Dictionary<string, List<RowValue>> tables = new Dictionary<string, List<RowValue>>();
            List<FMasterFieldInfoDS> fields = new List<FMasterFieldInfoDS>();
            foreach (RowValue definition in definitions)
            {
                FMasterFieldInfoDS field = new FMasterFieldInfoDS
                {
                    iFieldId = Helper.GetIntValue(definition["iFieldId"]),
                    sFieldName = Helper.GetStringValue(definition["sFieldName"]),
                    sCaption = Helper.GetStringValue(definition["sCaption"]),
                    iDataTypeId = Helper.GetIntValue(definition["iDataTypeId"]),
                    bTableType = Helper.GetIntValue(definition["bTableType"]) == 1,
                    bHidden = Helper.GetIntValue(definition["bHidden"]) == 1
                };
                string sTableName = Helper.GetStringValue(definition["sTableName"]);
                // A field with no table, and any button field, keeps its default sValue but is
                // still added to the list.
                if (sTableName.Length > 0 && field.iDataTypeId != (int)FieldControlType.Button)
                {
                    List<RowValue> rows;
                    // The first field of a table queries it; later fields of the same table reuse
                    // the rows already filtered.
                    if (!tables.TryGetValue(sTableName, out rows))
                    {
                        rows = CommonMethodsRepository.Query(sCompanyCode, "select * from " + sTableName + " where iMasterId = @p0", iEmpId);
                        // The test runs per row. A table without an iRevisionId column keeps all
                        // of the employee's rows. Asked for revision 3, a row of revision 2 is
                        // dropped and a row of revision 3 is kept.
                        rows = rows.Where(r => !r.ContainsKey("iRevisionId") || Helper.GetIntValue(r["iRevisionId"]) == iRevisionId).ToList();
                        tables.Add(sTableName, rows);
                    }
                    object value;
                    // A grid field takes the whole row list. A plain field reads its own column
                    // from the first row only, and stays unset when there are no rows or no such
                    // column.
                    if (field.bTableType)
                        field.sValue = rows;
                    else if (rows.Count > 0 && rows[0].TryGetValue(field.sFieldName, out value))
                        field.sValue = value;
                }
                fields.Add(field);
            }
            return new Dictionary<string, object> { { "Fields", fields } };
        }
    }
}
