/*
 * Creates, edits, deletes, reads and name-checks HRMS field definitions, each spread over five
 * tables keyed by iFieldId in the session company's database. Save writes or rewrites a field's
 * rows, then replaces its filter rules and numbering rows as whole sets. FindBy reads them back
 * with the rules in their saved order, and Delete removes fields from all five tables in one
 * batch. Rule parts arrive as text and pass through Code to become integer codes. Save, Delete and
 * FindBy log any exception and report Failure with its message instead of throwing.
 */
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// IFieldsService on the database of the session's company: the core definition in cCore_Fields, the
    /// module and table in vPay_Fields, the HRMS info in cPay_FieldInfo, the filter rules in cPay_FieldMasterTable
    /// and the numbering in cPay_ModuleFieldsIncrement.
    /// </summary>
    public class FieldsService : IFieldsService
    {
        public IResponseMessage Save(FieldsRequestMessage request)
        {
            FieldsResponseMessage response = new FieldsResponseMessage();
            try
            {
                string code = Helper.GetCompanyCode;
                FieldsDS field = request.fieldsDS;
                FieldInfoDS info = field.fieldInfoDS;
                int iFieldId = field.iFieldId;
                // An iFieldId of 0 marks a new field. Any other value edits that field in place,
                // and its stored rules and numbering rows are removed and written again from the
                // request.
                if (iFieldId == 0)
                {
                    // The new id is one above the highest id in either cCore_Fields or
                    // cPay_FieldInfo, so it is free in both. With highest ids 40 and 42 it is 43;
                    // with both tables empty it is 1.
                    iFieldId = Helper.GetIntValue(CommonMethodsRepository.Query(code,
                        "select isnull(max(iFieldId), 0) + 1 iFieldId from (select iFieldId from cCore_Fields union all select iFieldId from cPay_FieldInfo) F")[0]["iFieldId"]);
                    // A new field goes last in its group: a group whose highest iFieldOrder is 5
                    // gives 6, and an empty group gives 1. Editing a field keeps its order.
                    int iFieldOrder = Helper.GetIntValue(CommonMethodsRepository.Query(code,
                        "select isnull(max(iFieldOrder), 0) + 1 iFieldOrder from cPay_FieldInfo where iGroupId = @p0", info.iGroupId)[0]["iFieldOrder"]);
                    // Only the key and order go into cPay_FieldInfo here. The shared update below
                    // fills the remaining columns for new and edited fields alike, and it needs
                    // this row to exist.
                    CommonMethodsRepository.Query(code,
                        "insert into cCore_Fields (iFieldId, sFieldName, sCaption, iDataTypeId) values (@p0, @p1, @p2, @p3);"
                        + "insert into vPay_Fields (iFieldId, iTypeId, bTableType) values (@p0, @p4, @p5);"
                        + "insert into cPay_FieldInfo (iFieldId, iFieldOrder) values (@p0, @p6)",
                        iFieldId, info.sFieldName, field.sCaption, field.iDataTypeId, field.iModuleId, info.bGroupType, iFieldOrder);
                }
                else
                {
                    // The module (iTypeId) is left unchanged on edit. Clearing the old rules and
                    // numbering rows here lets the loops below write the request's lists as the
                    // complete new set, so a null list leaves the field with none.
                    CommonMethodsRepository.Query(code,
                        "update cCore_Fields set sFieldName = @p1, sCaption = @p2, iDataTypeId = @p3 where iFieldId = @p0;"
                        + "update vPay_Fields set bTableType = @p4 where iFieldId = @p0;"
                        + "delete from cPay_FieldMasterTable where iFieldId = @p0;"
                        + "delete from cPay_ModuleFieldsIncrement where iFieldId = @p0",
                        iFieldId, info.sFieldName, field.sCaption, field.iDataTypeId, info.bGroupType);
                }
                // Runs on both paths, so each display, size, range and external-member setting in
                // the request overwrites the stored value for this field.
                CommonMethodsRepository.Query(code,
                    "update cPay_FieldInfo set iGroupId = @p1, bGroupType = @p2, sApiField = @p3, iDisplayControlType = @p4, iMinSize = @p5,"
                    + " iMaxSize = @p6, iDisplayType = @p7, sDefaultValue = @p8, iIntervalValue = @p9, MaximumValue = @p10, dMinimumValue = @p11,"
                    + " dMaximumValue = @p12, sExternalDisplayMember = @p13, sExternalValueMember = @p14 where iFieldId = @p0",
                    iFieldId, info.iGroupId, info.bGroupType, info.sApiField, info.iDisplayControlType, info.iMinSize, info.iMaxSize,
                    info.iDisplayType, info.sDefaultValue, info.iIntervalValue, info.MaximumValue, info.dMinimumValue, info.dMaximumValue,
                    info.sExternalDisplayMember, info.sExternalValueMember);

                List<RulesConditionsDetailsDS> rules = request.rulesConditionsDetailsDS ?? new List<RulesConditionsDetailsDS>();
                // iRuleNo numbers the rules from 1 in list order, and FindBy sorts on it to return
                // them in the same order. Conjunction, field, operator and compare-with codes go
                // through Code, while sFieldName and sValue are stored as sent.
                for (int i = 0; i < rules.Count; i++)
                {
                    CommonMethodsRepository.Query(code,
                        "insert into cPay_FieldMasterTable (iFieldId, iRuleNo, iConjunction, iFilterOnColumn, sFilterOnColumnName, iOperator, iCompareWith, sFilterField)"
                        + " values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                        iFieldId, i + 1, Code(rules[i].iConjunction), Code(rules[i].iFieldId), rules[i].sFieldName,
                        Code(rules[i].iOperatorId), Code(rules[i].iCompareWith), rules[i].sValue);
                }
                // Each numbering entry becomes its own row, duplicates included; a null list adds
                // none.
                foreach (ModuleFieldsIncrementDS increment in field.incrementalCondition_DetailsDS ?? new List<ModuleFieldsIncrementDS>())
                {
                    CommonMethodsRepository.Query(code,
                        "insert into cPay_ModuleFieldsIncrement (iFieldId, sPrefix, iStartNumber) values (@p0, @p1, @p2)",
                        iFieldId, increment.sPrefix, increment.iStartNumber);
                }
                // Writing the id back into the request's field lets the caller of a new field
                // learn the id it was given.
                field.iFieldId = iFieldId;
                response.Acknowledge = AcknowledgeType.Success;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                response.Acknowledge = AcknowledgeType.Failure;
                response.message = ex.Message;
            }
            return response;
        }

        public IResponseMessage Delete(FieldsRequestMessage request)
        {
            FieldsResponseMessage response = new FieldsResponseMessage();
            try
            {
                // Ids arrive as a comma list, and empty entries are dropped, so "3,,7," yields 3
                // and 7. Each entry is converted with Helper.GetIntValue.
                object[] ids = (request.fieldsDS.sFieldsList ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(id => (object)Helper.GetIntValue(id)).ToArray();
                if (ids.Length > 0)
                {
                    // Builds one placeholder per id, "@p0, @p1" for two ids. The same text serves
                    // all five delete statements, since they run as one batch with the same
                    // values.
                    string list = string.Join(", ", ids.Select((id, i) => "@p" + i));
                    CommonMethodsRepository.Query(Helper.GetCompanyCode,
                        string.Join(";", new[] { "cCore_Fields", "vPay_Fields", "cPay_FieldInfo", "cPay_FieldMasterTable", "cPay_ModuleFieldsIncrement" }
                            .Select(table => "delete from " + table + " where iFieldId in (" + list + ")")),
                        ids);
                }
                // An empty or null list runs no statement and still reports Success.
                response.Acknowledge = AcknowledgeType.Success;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                response.Acknowledge = AcknowledgeType.Failure;
                response.message = ex.Message;
            }
            return response;
        }

        public IResponseMessage FindBy(FieldsRequestMessage request)
        {
            FieldsResponseMessage response = new FieldsResponseMessage();
            try
            {
                string code = Helper.GetCompanyCode;
                int iFieldId = request.fieldsDS.iFieldId;
                // The inner join finds only fields that have a cPay_FieldInfo row. The left join
                // keeps a field that has no vPay_Fields row, and its iTypeId then comes back null.
                List<RowValue> rows = CommonMethodsRepository.Query(code,
                    "select CF.iFieldId, CF.sFieldName, CF.sCaption, CF.iDataTypeId, F.iTypeId, FI.iGroupId, FI.bGroupType, FI.sApiField,"
                    + " FI.iDisplayControlType, FI.iMinSize, FI.iMaxSize, FI.iDisplayType, FI.sDefaultValue, FI.iIntervalValue, FI.MaximumValue,"
                    + " FI.dMinimumValue, FI.dMaximumValue, FI.sExternalDisplayMember, FI.sExternalValueMember"
                    + " from cCore_Fields CF inner join cPay_FieldInfo FI on FI.iFieldId = CF.iFieldId"
                    + " left join vPay_Fields F on F.iFieldId = CF.iFieldId where CF.iFieldId = @p0", iFieldId);
                // The rules and numbering rows are stored on the request's fieldsDS, and these
                // same list objects are then handed to every field added to the response.
                request.fieldsDS.fieldmastertableDSlst = CommonMethodsRepository.Query(code,
                    "select iConjunction, iFilterOnColumn, sFilterOnColumnName, iOperator, iCompareWith, sFilterField"
                    + " from cPay_FieldMasterTable where iFieldId = @p0 order by iRuleNo", iFieldId)
                    .Select(r => new FieldMasterTableDS
                    {
                        iConjunction = Helper.GetIntValue(r["iConjunction"]),
                        iFilterOnColumn = Helper.GetIntValue(r["iFilterOnColumn"]),
                        sFilterOnColumnName = r["sFilterOnColumnName"] as string,
                        iOperator = Helper.GetIntValue(r["iOperator"]),
                        iCompareWith = Helper.GetIntValue(r["iCompareWith"]),
                        sFilterField = r["sFilterField"] as string,
                    }).ToList();
                request.fieldsDS.incrementalCondition_DetailsDS = CommonMethodsRepository.Query(code,
                    "select iFieldId, sPrefix, iStartNumber from cPay_ModuleFieldsIncrement where iFieldId = @p0", iFieldId)
                    .Select(r => new ModuleFieldsIncrementDS
                    {
                        iFieldId = Helper.GetIntValue(r["iFieldId"]),
                        sPrefix = r["sPrefix"] as string,
                        iStartNumber = Helper.GetIntValue(r["iStartNumber"]),
                    }).ToList();
                foreach (RowValue row in rows)
                {
                    // iTransId repeats the field id. The format info and single-rule objects are
                    // new empty instances. A NULL decimal cell converts as 0m instead of failing
                    // in Convert.ToDecimal.
                    response.fieldsDS.Add(new FieldsDS
                    {
                        iFieldId = iFieldId,
                        iTransId = iFieldId,
                        iModuleId = Helper.GetIntValue(row["iTypeId"]),
                        sCaption = row["sCaption"] as string,
                        iDataTypeId = Helper.GetIntValue(row["iDataTypeId"]),
                        fieldInfoDS = new FieldInfoDS
                        {
                            iGroupId = Helper.GetIntValue(row["iGroupId"]),
                            bGroupType = Helper.GetIntValue(row["bGroupType"]),
                            sFieldName = row["sFieldName"] as string,
                            sApiField = row["sApiField"] as string,
                            iDisplayControlType = Helper.GetIntValue(row["iDisplayControlType"]),
                            iMinSize = Helper.GetIntValue(row["iMinSize"]),
                            iMaxSize = Helper.GetIntValue(row["iMaxSize"]),
                            iDisplayType = Helper.GetIntValue(row["iDisplayType"]),
                            sDefaultValue = row["sDefaultValue"] as string,
                            iIntervalValue = Helper.GetIntValue(row["iIntervalValue"]),
                            MaximumValue = Convert.ToDecimal(row["MaximumValue"] ?? 0m),
                            dMinimumValue = Convert.ToDecimal(row["dMinimumValue"] ?? 0m),
                            dMaximumValue = Convert.ToDecimal(row["dMaximumValue"] ?? 0m),
                            sExternalDisplayMember = row["sExternalDisplayMember"] as string,
                            sExternalValueMember = row["sExternalValueMember"] as string,
                        },
                        fieldFormatInfoDS = new FieldFormatInfoDS(),
                        fieldmastertableDS = new FieldMasterTableDS(),
                        fieldmastertableDSlst = request.fieldsDS.fieldmastertableDSlst,
                        incrementalCondition_DetailsDS = request.fieldsDS.incrementalCondition_DetailsDS,
                    });
                }
                // When no field matches, the response reports Failure without reaching the catch,
                // so it carries no exception message.
                response.Acknowledge = rows.Count > 0 ? AcknowledgeType.Success : AcknowledgeType.Failure;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                response.Acknowledge = AcknowledgeType.Failure;
                response.message = ex.Message;
            }
            return response;
        }

        public bool IsFieldNameAlreadyUsed(string sFieldName, int iModuleId)
        {
            // Names are compared within one module and ignore case through lower(), so "Salary"
            // and "SALARY" clash. No id is excluded, so a field's own row counts too, and saving
            // an edit with an unchanged name also reports true.
            return Helper.GetIntValue(CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select count(*) iCount from cCore_Fields CF inner join vPay_Fields F on F.iFieldId = CF.iFieldId"
                + " where F.iTypeId = @p0 and lower(CF.sFieldName) = lower(@p1)", iModuleId, sFieldName)[0]["iCount"]) > 0;
        }

        /// <summary>
        /// The code of a rule part, which the form may send as "Name|code".
        /// </summary>
        private static int Code(string value)
        {
            // For "Monthly|3" the text after the last '|' is "3", giving 3. With no '|',
            // LastIndexOf returns -1, so the whole text is parsed.
            return Helper.GetIntValue(value == null ? null : value.Substring(value.LastIndexOf('|') + 1));
        }
    }
}
