/*
 * Validate and Save each look up the screen's default layout, then use the same helpers:
 * HeaderFields maps posted header field ids to layout fields, and BodyTable picks the table a
 * grid's key names. Save writes the header first, updating the record or inserting a new one, so
 * that every grid row can be inserted under the resulting iTransId. Only then does it call
 * SaveFiles. Both methods skip grid cells named iTransId and cells whose names are not columns of
 * the grid's table, so a row that passes validation is the same row that gets saved.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The model of a layout-driven screen (50000 and above): its header fields go to the table the layout's header
    /// fields name, keyed by iTransId, and its grid rows to the tables of its grid fields (the controller has removed
    /// the rows of an updated record). Validate checks, once IsValidate is set, that an updated record exists and that each
    /// header value and grid cell is of its field's data type (8 text, 6 decimal, 20 and 21 no value, others whole numbers).
    /// </summary>
    public class LayoutScreenModel : FormBase, IValidatableObject
    {
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (!IsValidate)
                yield break;
            // With no layout, or a layout without header fields, there is nothing to check
            // against, so validation passes; Save throws in the same case.
            LayoutDS layout = Factory.GetObject<ILayoutService>("LayoutService").GetDefaultLayout(ScreenId);
            if (layout == null || layout.headerPageViewFieldDS.Count == 0)
                yield break;
            // The header table is the table of the first header field; an update must find its
            // iTransId there.
            if (iTransId > 0 && CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iTransId from " + layout.headerPageViewFieldDS[0].sTableName
                + " where iTransId = @p0", iTransId).Count == 0)
                yield return new ValidationResult("Record " + iTransId + " not found", new[] { "iTransId" });
            Dictionary<int, PageViewFieldDS> headerFields = HeaderFields(layout);
            // Every posted FieldId must be one of the layout's header field ids, or the dictionary
            // lookup throws.
            foreach (HeaderExtraFieldsDS field in lstHeaderExtraFieldsDS ?? new List<HeaderExtraFieldsDS>())
                if (!IsOfDataType(headerFields[field.FieldId].iDataTypeId, field.FieldValue))
                    yield return TypeError(headerFields[field.FieldId], field.FieldValue);
            foreach (KeyValuePair<string, object> grid in lstGridData ?? new Dictionary<string, object>())
            {
                string sBodyTable = BodyTable(layout, grid.Key);
                // Column names are matched ignoring case, and when two fields share a name the
                // first is kept.
                Dictionary<string, PageViewFieldDS> bodyFields = layout.bodyPageViewFieldDS.Where(f => f.sTableName == sBodyTable)
                    .GroupBy(f => f.sFieldName, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
                // The grid value must be a list of rows, each a list of cells.
                foreach (ValueNamePair cell in ((List<List<ValueNamePair>>)grid.Value).SelectMany(row => row))
                    if (cell.Name != "iTransId" && bodyFields.ContainsKey(cell.Name) && !IsOfDataType(bodyFields[cell.Name].iDataTypeId, cell.Value))
                        yield return TypeError(bodyFields[cell.Name], cell.Value);
            }
        }

        private static bool IsOfDataType(int iDataTypeId, string sValue)
        {
            // An empty value passes for every type. For example, "1,000" passes as type 6 because
            // NumberStyles.Number allows group separators, while "12.5" fails as a whole number.
            if (string.IsNullOrEmpty(sValue) || iDataTypeId == 8 || iDataTypeId == (int)FieldControlType.DataGrid || iDataTypeId == (int)FieldControlType.Button)
                return true;
            if (iDataTypeId == 6)
                return decimal.TryParse(sValue, NumberStyles.Number, CultureInfo.InvariantCulture, out _);
            return long.TryParse(sValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
        }

        private static ValidationResult TypeError(PageViewFieldDS field, string sValue)
        {
            return new ValidationResult(field.sFieldName + ": '" + sValue + "' is not " + (field.iDataTypeId == 6 ? "a number" : "a whole number"),
                new[] { field.sFieldName });
        }

        private static Dictionary<int, PageViewFieldDS> HeaderFields(LayoutDS layout)
        {
            // Fields that share an id keep the first.
            return layout.headerPageViewFieldDS.GroupBy(f => f.iFieldId).ToDictionary(g => g.Key, g => g.First());
        }

        private static string BodyTable(LayoutDS layout, string sGridKey)
        {
            // Of the body tables whose names appear in the key, the longest wins. For a key that
            // contains both "T" and "T_Rows", that is "T_Rows". When no table name appears in the
            // key, First throws.
            return layout.bodyPageViewFieldDS.Select(f => f.sTableName).Distinct().Where(t => sGridKey.Contains(t)).OrderByDescending(t => t.Length).First();
        }
        public override int Save()
        {
            string sCompanyCode = Helper.GetCompanyCode;
            LayoutDS layout = Factory.GetObject<ILayoutService>("LayoutService").GetDefaultLayout(ScreenId);
            if (layout == null || layout.headerPageViewFieldDS.Count == 0)
                throw new InvalidOperationException("Screen " + ScreenId + " has no layout with header fields");
            string sHeaderTable = layout.headerPageViewFieldDS[0].sTableName;
            Dictionary<int, PageViewFieldDS> headerFields = HeaderFields(layout);
            List<string> columns = new List<string>();
            List<object> values = new List<object>();
            foreach (HeaderExtraFieldsDS field in lstHeaderExtraFieldsDS ?? new List<HeaderExtraFieldsDS>())
            {
                columns.Add(headerFields[field.FieldId].sFieldName);
                // Empty values are stored as null.
                values.Add(string.IsNullOrEmpty(field.FieldValue) ? null : field.FieldValue);
            }

            int iSavedTransId = iTransId;
            if (iSavedTransId > 0)
            {
                if (columns.Count > 0)
                {
                    values.Add(iSavedTransId);
                    // Columns take @p0 to @p(n-1) and iTransId takes @pn, which is why it is added
                    // to values last. With two columns the query is "set a = @p0, b = @p1 where
                    // iTransId = @p2". With no header values the update is skipped.
                    CommonMethodsRepository.Query(sCompanyCode, "update " + sHeaderTable + " set "
                        + string.Join(", ", columns.Select((c, i) => c + " = @p" + i)) + " where iTransId = @p" + columns.Count, values.ToArray());
                }
            }
            else
            {
                // A new record takes one more than the table's largest iTransId, so the first
                // record in an empty table gets 1.
                iSavedTransId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                    "select isnull(max(iTransId), 0) + 1 as iTransId from " + sHeaderTable)[0]["iTransId"]);
                Insert(sCompanyCode, sHeaderTable, new[] { "iTransId" }.Concat(columns).ToList(), new object[] { iSavedTransId }.Concat(values).ToList());
            }

            foreach (KeyValuePair<string, object> grid in lstGridData ?? new Dictionary<string, object>())
            {
                string sBodyTable = BodyTable(layout, grid.Key);
                HashSet<string> bodyColumns = new HashSet<string>(layout.bodyPageViewFieldDS.Where(f => f.sTableName == sBodyTable).Select(f => f.sFieldName),
                    StringComparer.OrdinalIgnoreCase);
                // Each row is inserted under the saved iTransId, with empty cells stored as null.
                foreach (List<ValueNamePair> row in (List<List<ValueNamePair>>)grid.Value)
                {
                    List<ValueNamePair> cells = row.Where(p => p.Name != "iTransId" && bodyColumns.Contains(p.Name)).ToList();
                    Insert(sCompanyCode, sBodyTable, new[] { "iTransId" }.Concat(cells.Select(p => p.Name)).ToList(),
                        new object[] { iSavedTransId }.Concat(cells.Select(p => string.IsNullOrEmpty(p.Value) ? null : p.Value)).ToList());
                }
            }
            // Files are saved only after the record id is known.
            SaveFiles(ScreenId, iSavedTransId);
            return 1;
        }

        private static void Insert(string sCompanyCode, string sTable, List<string> columns, List<object> values)
        {
            // Columns and values must have the same length and order, because each value binds to
            // the parameter of its position.
            CommonMethodsRepository.Query(sCompanyCode, "insert into " + sTable + " (" + string.Join(", ", columns) + ") values ("
                + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", values.ToArray());
        }
    }
}
