/*
 * Reads and writes the company's screen layouts. Save inserts or updates a layout row and replaces
 * its placed fields group by group. GetDefaultLayout loads a module's default layout and splits
 * its fields into header and grid lists. Api_TransactionPageRender builds on GetDefaultLayout,
 * adding a record's header values and each group's grid rows. GetRuleSPValues, GetCheckComboItems
 * and GetFieldId are standalone queries. The layout methods use Helper.GetCompanyCode, while the
 * last three default to Helper.LoginCompanyCode.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// ILayoutService on the database of the session's company: layouts in cPay_Layout, their groups in
    /// cPay_PageViewGroups and the fields placed on them in cPay_PageViewField.
    /// </summary>
    public class LayoutService : ILayoutService
    {
        public IResponseMessage Save(LayoutRequestMessage request)
        {
            LayoutResponseMessage response = new LayoutResponseMessage();
            try
            {
                string code = Helper.GetCompanyCode;
                LayoutDS layout = request.layoutDS;
                // A new layout gets the highest stored id plus one (stored ids 1, 2 and 7 give 8;
                // an empty table gives 1), and a bare row is inserted. The update below then fills
                // the columns for new and existing layouts alike. The id is written back into
                // request.layoutDS, so the caller sees it.
                if (layout.iLayoutId == 0)
                {
                    layout.iLayoutId = Helper.GetIntValue(CommonMethodsRepository.Query(code,
                        "select isnull(max(iLayoutId), 0) + 1 iLayoutId from cPay_Layout")[0]["iLayoutId"]);
                    CommonMethodsRepository.Query(code, "insert into cPay_Layout (iLayoutId) values (@p0)", layout.iLayoutId);
                }
                CommonMethodsRepository.Query(code,
                    "update cPay_Layout set iLayoutType = @p1, iModuleId = @p2, sLayoutName = @p3, bIsDefault = @p4 where iLayoutId = @p0",
                    layout.iLayoutId, layout.iLayoutType, layout.iModuleId, layout.sLayoutName, layout.bIsDefault);

                // Header fields are tagged bTableType 0 and grid fields 1, and a null list counts
                // as empty; with both lists empty, no placed field changes.
                var fields = (layout.headerPageViewFieldDS ?? new List<PageViewFieldDS>()).Select(f => new { Field = f, bTableType = 0 })
                    .Concat((layout.bodyPageViewFieldDS ?? new List<PageViewFieldDS>()).Select(f => new { Field = f, bTableType = 1 })).ToList();
                // Only groups that occur in the given fields are cleared, so stored fields of
                // other groups remain: if groups 1 and 2 are stored and only group 2 is sent,
                // group 1 is untouched. Clearing comes before inserting so a group's fields are
                // replaced, not appended.
                foreach (int iGroupId in fields.Select(f => f.Field.iGroupId).Distinct())
                {
                    CommonMethodsRepository.Query(code, "delete from cPay_PageViewField where iLayoutId = @p0 and iGroupId = @p1", layout.iLayoutId, iGroupId);
                }
                foreach (var f in fields)
                {
                    CommonMethodsRepository.Query(code,
                        "insert into cPay_PageViewField (iLayoutId, iGroupId, iFieldId, bTableType, iRowIndex, iColIndex, iRowSpan, iColSpan, sCaption,"
                        + " iDisplayControlType, sDefaultValue, iDisplayOrder, iType, bInternalStdField)"
                        + " values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
                        layout.iLayoutId, f.Field.iGroupId, f.Field.iFieldId, f.bTableType, f.Field.iRowIndex, f.Field.iColIndex,
                        f.Field.iRowSpan, f.Field.iColSpan, f.Field.sCaption, f.Field.iDisplayControlType, f.Field.sDefaultValue,
                        f.Field.iDisplayOrder, f.Field.iType, f.Field.bInternalStdField);
                }
                // Exceptions are logged and reported as Failure with their message instead of
                // being thrown.
                response.Acknowledge = AcknowledgeType.Success;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                response.Acknowledge = AcknowledgeType.Failure;
                response.Message = ex.Message;
            }
            return response;
        }

        public List<KeyValuePair> GetRuleSPValues(List<KeyValuePair> lstInParams, string sSPName, int iCompanyId)
        {
            // A company id above 0 picks that company's database; otherwise the login's is used.
            string sCompanyCode = iCompanyId > 0 ? Helper.GetCompanyCodeById(iCompanyId) : Helper.LoginCompanyCode;
            List<string> lstDeclared = CommonMethodsRepository.Query(sCompanyCode,
                "select PARAMETER_NAME from INFORMATION_SCHEMA.PARAMETERS where SPECIFIC_NAME = @p0", sSPName)
                .Select(p => Helper.GetStringValue(p["PARAMETER_NAME"])).ToList();
            List<KeyValuePair> lstValues = new List<KeyValuePair>();
            using (SqlConnection connection = new SqlConnection(CommonMethodsRepository.GetConnectionString(sCompanyCode)))
            using (SqlCommand command = new SqlCommand(sSPName, connection) { CommandType = CommandType.StoredProcedure })
            {
                // Only inputs whose "@" + Key is a declared parameter of the procedure are passed,
                // matched ignoring case. With inputs iEmpId and Foo and a procedure declaring
                // @iEmpId, only @iEmpId is sent. A null value goes as DBNull, and declared
                // parameters without an input are not sent at all.
                foreach (KeyValuePair pair in lstInParams.Where(p => lstDeclared.Contains("@" + p.Key, StringComparer.OrdinalIgnoreCase)))
                    command.Parameters.AddWithValue("@" + pair.Key, (object)pair.Value ?? DBNull.Value);
                connection.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Each result row must have at least two columns: the first becomes Key and
                    // the second Value, both as strings.
                    while (reader.Read())
                        lstValues.Add(new KeyValuePair { Key = Helper.GetStringValue(reader[0]), Value = Helper.GetStringValue(reader[1]) });
                }
            }
            return lstValues;
        }

        public AppPageRender Api_TransactionPageRender(int iModuleId, int iRecordId, Dictionary<string, object> parameters = null)
        {
            // GetDefaultLayout gives null when the module has no default layout, which is turned
            // into an InvalidOperationException here.
            LayoutDS layout = GetDefaultLayout(iModuleId);
            if (layout == null)
                throw new InvalidOperationException("Module " + iModuleId + " has no layout");
            string sCompanyCode = Helper.GetCompanyCode;
            AppPageRender render = new AppPageRender
            {
                iModuleId = iModuleId,
                iRecordId = iRecordId,
                iLayoutId = layout.iLayoutId,
                sLayoutName = layout.sLayoutName,
                lstApi_PageViewGroupsDS = new List<Api_PageViewGroupsDS>(),
                headerValues = new Dictionary<string, object>(),
            };
            // Header values come from the table of the first header field, in the row whose
            // iTransId is the record id, with every column copied; with record 0, no header fields
            // or no row, they stay empty.
            if (iRecordId > 0 && layout.headerPageViewFieldDS.Count > 0)
            {
                RowValue row = CommonMethodsRepository.Query(sCompanyCode, "select * from " + layout.headerPageViewFieldDS[0].sTableName
                    + " where iTransId = @p0", iRecordId).FirstOrDefault();
                if (row != null)
                    render.headerValues = new Dictionary<string, object>(row);
            }
            // Parameters are applied after the record, so they overwrite a column of the same name
            // or add a new key.
            if (parameters != null)
                foreach (KeyValuePair<string, object> parameter in parameters)
                    render.headerValues[parameter.Key] = parameter.Value;

            // Groups come from cPay_PageViewGroups in id order, and fields are dealt to them by
            // iGroupId; a field whose group has no row there is in no group.
            foreach (RowValue group in CommonMethodsRepository.Query(sCompanyCode,
                "select iGroupId, sGroupName, sCaption from cPay_PageViewGroups where iLayoutId = @p0 order by iGroupId", layout.iLayoutId))
            {
                int iGroupId = Helper.GetIntValue(group["iGroupId"]);
                Api_PageViewGroupsDS groupDS = new Api_PageViewGroupsDS
                {
                    iGroupId = iGroupId,
                    sGroupName = Helper.GetStringValue(group["sGroupName"]),
                    sCaption = Helper.GetStringValue(group["sCaption"]),
                    headerPageViewFieldDS = layout.headerPageViewFieldDS.Where(f => f.iGroupId == iGroupId).ToList(),
                    bodyPageViewFieldDS = layout.bodyPageViewFieldDS.Where(f => f.iGroupId == iGroupId).ToList(),
                    bodyRows = new List<Dictionary<string, object>>(),
                };
                // Grid rows are read from the table of the group's first grid field: every row
                // with the record's iTransId, all columns.
                if (iRecordId > 0 && groupDS.bodyPageViewFieldDS.Count > 0)
                    groupDS.bodyRows = CommonMethodsRepository.Query(sCompanyCode, "select * from " + groupDS.bodyPageViewFieldDS[0].sTableName
                        + " where iTransId = @p0", iRecordId).Select(r => new Dictionary<string, object>(r)).ToList();
                render.lstApi_PageViewGroupsDS.Add(groupDS);
            }
            return render;
        }

        public LayoutDS GetDefaultLayout(int iModuleId)
        {
            string sCompanyCode = Helper.GetCompanyCode;
            // Only the first row returned is used if a module has more than one default layout.
            RowValue row = CommonMethodsRepository.Query(sCompanyCode,
                "select iLayoutId, iLayoutType, iModuleId, sLayoutName from cPay_Layout where iModuleId = @p0 and bIsDefault = 1", iModuleId).FirstOrDefault();
            if (row == null)
                return null;
            LayoutDS layout = new LayoutDS
            {
                iLayoutId = Helper.GetIntValue(row["iLayoutId"]),
                iLayoutType = Helper.GetIntValue(row["iLayoutType"]),
                iModuleId = iModuleId,
                sLayoutName = Helper.GetStringValue(row["sLayoutName"]),
                bIsDefault = true,
            };
            // The inner join leaves out placed fields that have no vPay_Fields row. The ordering
            // puts each group's fields in row-then-column reading order.
            foreach (RowValue field in CommonMethodsRepository.Query(sCompanyCode,
                @"select PF.iGroupId, G.sGroupName, G.sCaption as sGroupCaption, PF.iFieldId, F.sFieldName, PF.sCaption, F.sTableName,
                    F.bTableType, F.iDataTypeId, FI.iGroupId as iModuleGroupId, FI.sDefaultValue, FI.iDisplayControlType, FI.iFieldOrder,
                    PF.iRowIndex, PF.iColIndex, PF.iRowSpan, PF.iColSpan
                  from cPay_PageViewField PF
                  inner join vPay_Fields F on F.iFieldId = PF.iFieldId
                  left join cPay_FieldInfo FI on FI.iFieldId = PF.iFieldId
                  left join cPay_PageViewGroups G on G.iLayoutId = PF.iLayoutId and G.iGroupId = PF.iGroupId
                  where PF.iLayoutId = @p0
                  order by PF.iGroupId, PF.iRowIndex, PF.iColIndex", layout.iLayoutId))
            {
                // iDisplayOrder is taken from cPay_FieldInfo.iFieldOrder, not from the
                // iDisplayOrder that Save writes. The header/grid split uses the field
                // definition's bTableType from vPay_Fields, not the value stored with the
                // placement.
                PageViewFieldDS fieldDS = new PageViewFieldDS
                {
                    iLayoutId = layout.iLayoutId,
                    iModuleId = iModuleId,
                    iGroupId = Helper.GetIntValue(field["iGroupId"]),
                    sGroupName = Helper.GetStringValue(field["sGroupName"]),
                    sGroupCaption = Helper.GetStringValue(field["sGroupCaption"]),
                    iFieldId = Helper.GetIntValue(field["iFieldId"]),
                    sFieldName = Helper.GetStringValue(field["sFieldName"]),
                    sCaption = Helper.GetStringValue(field["sCaption"]),
                    sTableName = Helper.GetStringValue(field["sTableName"]),
                    iModuleGroupId = Helper.GetIntValue(field["iModuleGroupId"]),
                    iDataTypeId = Helper.GetIntValue(field["iDataTypeId"]),
                    sDefaultValue = Helper.GetStringValue(field["sDefaultValue"]),
                    iDisplayControlType = Helper.GetIntValue(field["iDisplayControlType"]),
                    iDisplayOrder = Helper.GetIntValue(field["iFieldOrder"]),
                    iRowIndex = Helper.GetIntValue(field["iRowIndex"]),
                    iColIndex = Helper.GetIntValue(field["iColIndex"]),
                    iRowSpan = Helper.GetIntValue(field["iRowSpan"]),
                    iColSpan = Helper.GetIntValue(field["iColSpan"]),
                };
                (Helper.GetIntValue(field["bTableType"]) == 1 ? layout.bodyPageViewFieldDS : layout.headerPageViewFieldDS).Add(fieldDS);
            }
            return layout;
        }

        public List<ComboBoxItems> GetCheckComboItems(string sValueColumn, string sTextColumn, string sTableAndCondition)
        {
            // The three strings are put into the SQL text as given. The row values are then read
            // back by sValueColumn and sTextColumn, so both must be column names exactly as the
            // result exposes them.
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select " + sValueColumn + ", " + sTextColumn + " from " + sTableAndCondition)
                .Select(r => new ComboBoxItems { Value = Helper.GetStringValue(r[sValueColumn]), Text = Helper.GetStringValue(r[sTextColumn]) }).ToList();
        }

        public int GetFieldId(string sFieldName, int iTypeId, string sExternalTableName, int iLanguageId)
        {
            // Gives the first matching id, or 0 through FirstOrDefault when no field matches.
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select iFieldId from vPay_Fields where sFieldName = @p0 and iTypeId = @p1 and sTableName = @p2 and iLanguageId = @p3", sFieldName, iTypeId, sExternalTableName, iLanguageId)
                .Select(r => Helper.GetIntValue(r["iFieldId"])).FirstOrDefault();
        }
    }
}
