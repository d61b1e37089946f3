using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The model of a layout-driven screen (50000 and above): its header fields go to the table the layout's header
    /// fields name, keyed by iTransId, and its grid rows to the tables of its grid fields (the controller has removed
    /// the rows of an updated record).
    /// </summary>
    public class LayoutScreenModel : FormBase
    {
        public override int Save()
        {
            string sCompanyCode = Helper.GetCompanyCode;
            LayoutDS layout = Factory.GetObject<ILayoutService>("LayoutService").GetDefaultLayout(ScreenId);
            if (layout == null || layout.headerPageViewFieldDS.Count == 0)
                throw new InvalidOperationException("Screen " + ScreenId + " has no layout with header fields");
            string sHeaderTable = layout.headerPageViewFieldDS[0].sTableName;
            Dictionary<int, PageViewFieldDS> headerFields = layout.headerPageViewFieldDS.GroupBy(f => f.iFieldId).ToDictionary(g => g.Key, g => g.First());
            List<string> columns = new List<string>();
            List<object> values = new List<object>();
            foreach (HeaderExtraFieldsDS field in lstHeaderExtraFieldsDS ?? new List<HeaderExtraFieldsDS>())
            {
                columns.Add(headerFields[field.FieldId].sFieldName);
                values.Add(string.IsNullOrEmpty(field.FieldValue) ? null : field.FieldValue);
            }

            int iSavedTransId = iTransId;
            if (iSavedTransId > 0)
            {
                if (columns.Count > 0)
                {
                    values.Add(iSavedTransId);
                    CommonMethodsRepository.Query(sCompanyCode, "update " + sHeaderTable + " set "
                        + string.Join(", ", columns.Select((c, i) => c + " = @p" + i)) + " where iTransId = @p" + columns.Count, values.ToArray());
                }
            }
            else
            {
                iSavedTransId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                    "select isnull(max(iTransId), 0) + 1 as iTransId from " + sHeaderTable)[0]["iTransId"]);
                Insert(sCompanyCode, sHeaderTable, new[] { "iTransId" }.Concat(columns).ToList(), new object[] { iSavedTransId }.Concat(values).ToList());
            }

            foreach (KeyValuePair<string, object> grid in lstGridData ?? new Dictionary<string, object>())
            {
                string sBodyTable = layout.bodyPageViewFieldDS.Select(f => f.sTableName).Distinct()
                    .Where(t => grid.Key.Contains(t)).OrderByDescending(t => t.Length).First();
                HashSet<string> bodyColumns = new HashSet<string>(layout.bodyPageViewFieldDS.Where(f => f.sTableName == sBodyTable).Select(f => f.sFieldName),
                    StringComparer.OrdinalIgnoreCase);
                foreach (List<ValueNamePair> row in (List<List<ValueNamePair>>)grid.Value)
                {
                    List<ValueNamePair> cells = row.Where(p => p.Name != "iTransId" && bodyColumns.Contains(p.Name)).ToList();
                    Insert(sCompanyCode, sBodyTable, new[] { "iTransId" }.Concat(cells.Select(p => p.Name)).ToList(),
                        new object[] { iSavedTransId }.Concat(cells.Select(p => string.IsNullOrEmpty(p.Value) ? null : p.Value)).ToList());
                }
            }
            SaveFiles(ScreenId, iSavedTransId);
            return 1;
        }

        private static void Insert(string sCompanyCode, string sTable, List<string> columns, List<object> values)
        {
            CommonMethodsRepository.Query(sCompanyCode, "insert into " + sTable + " (" + string.Join(", ", columns) + ") values ("
                + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", values.ToArray());
        }
    }
}
