/*
 * Manages extra fields on master tables. Adding a field alters the master type's table and records
 * a definition and caption, updating rewrites captions and possibly the default, and deleting
 * drops each column and its rows. Each public method resolves the company code from the id and
 * turns any exception into a logged error, a message in sError and 0.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using Focus.Masters.DataStructs;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Focus.Masters.BL
{
    /// <summary>
    /// The extra fields of the masters, in the company's database: each a column of the master type's table
    /// (cCore_MasterTypes), defined in cCore_ExtraFields with its captions by language in cCore_ExtraFieldCaptions.
    /// The methods answer 1 on success, else 0 with the reason in the error.
    /// </summary>
    public class MasterCustomization
    {
        /// <summary>
        /// Adds the field as a new column of the master's table (unless bDefinitionOnly: the column is there
        /// already) and defines it, with its caption in the base language 0.
        /// </summary>
        public int SaveExtraField(AddField objField, ref string sError, int iCompanyId, bool bDefinitionOnly)
        {
            try
            {
                string code = Helper.GetCompanyCodeById(iCompanyId);
                FieldsDetails field = objField.FieldsDetails;
                // A master type with no row in cCore_MasterTypes gives a null table name and ends
                // the call before anything is changed.
                string sTableName = MasterTable(code, objField.MasterTypeId);
                if (sTableName == null)
                {
                    sError = "There is no master type " + objField.MasterTypeId;
                    return 0;
                }
                // The name must start with a letter or underscore and continue with letters,
                // digits or underscores only. For example, 2Code and Net Pay are refused, while
                // Net_Pay is accepted.
                if (field.FieldName == null || !Regex.IsMatch(field.FieldName, "^[A-Za-z_][A-Za-z0-9_]*$"))
                {
                    sError = "The field name must be letters, digits and underscores";
                    return 0;
                }
                // The column is added before the definition row is written. If the alter fails,
                // the exception is caught and no definition is stored.
                if (!bDefinitionOnly)
                    CommonMethodsRepository.Query(code, "alter table " + sTableName + " add " + field.FieldName + " " + SqlType(field.DataType, field.Size));
                // The new id is one more than the highest id across all master types, and 1 when
                // the table is empty. With ids up to 7, the field gets 8.
                field.FieldId = Helper.GetIntValue(CommonMethodsRepository.Query(code,
                    "select isnull(max(iFieldId), 0) + 1 iFieldId from cCore_ExtraFields")[0]["iFieldId"]);
                CommonMethodsRepository.Query(code,
                    "insert into cCore_ExtraFields (iFieldId, iMasterTypeId, sFieldName, iDataType, iSize, sDefaultValue) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                    field.FieldId, objField.MasterTypeId, field.FieldName, field.DataType, field.Size, field.DefaultValue);
                SetCaption(code, field.FieldId, 0, field.Caption);
                return 1;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                sError = ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Changes the field's captions in the language and the alternate language and, for a change of its
        /// definition, its default value.
        /// </summary>
        public int UpdateField(FieldsDetails field, ref string sError, int iLanguageId, int iAlternateLanguageId, int iCompanyId, ExModType modType)
        {
            try
            {
                string code = Helper.GetCompanyCodeById(iCompanyId);
                if (CommonMethodsRepository.Query(code, "select iFieldId from cCore_ExtraFields where iFieldId = @p0", field.FieldId).Count == 0)
                {
                    sError = "There is no extra field " + field.FieldId;
                    return 0;
                }
                // Any other modType leaves the default value unchanged and only updates captions.
                if (modType == ExModType.Definition)
                    CommonMethodsRepository.Query(code, "update cCore_ExtraFields set sDefaultValue = @p1 where iFieldId = @p0", field.FieldId, field.DefaultValue);
                SetCaption(code, field.FieldId, iLanguageId, field.Caption);
                // The alternate caption is written only for a non-negative language that differs
                // from the main one. With both set to 1, only the main caption is written.
                if (iAlternateLanguageId >= 0 && iAlternateLanguageId != iLanguageId)
                    SetCaption(code, field.FieldId, iAlternateLanguageId, field.AltCaption);
                return 1;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                sError = ex.Message;
                return 0;
            }
        }

        /// <summary>
        /// Removes the fields, each a field of the master type, with their columns.
        /// </summary>
        public int DeleteExtraField(int iMasterTypeId, int[] arrFieldIds, int iCompanyId, ref string sError)
        {
            try
            {
                string code = Helper.GetCompanyCodeById(iCompanyId);
                string sTableName = MasterTable(code, iMasterTypeId);
                // Fields are handled one at a time, so a field failing the check below stops the
                // loop after earlier fields were already dropped. An empty array returns 1 even
                // for an unknown master type.
                foreach (int iFieldId in arrFieldIds)
                {
                    List<RowValue> rows = CommonMethodsRepository.Query(code,
                        "select sFieldName from cCore_ExtraFields where iFieldId = @p0 and iMasterTypeId = @p1", iFieldId, iMasterTypeId);
                    if (sTableName == null || rows.Count == 0)
                    {
                        sError = "Master type " + iMasterTypeId + " has no extra field " + iFieldId;
                        return 0;
                    }
                    // The column is dropped before its definition and captions are deleted, using
                    // the name stored in the definition row.
                    CommonMethodsRepository.Query(code, "alter table " + sTableName + " drop column " + rows[0]["sFieldName"]);
                    CommonMethodsRepository.Query(code,
                        "delete from cCore_ExtraFieldCaptions where iFieldId = @p0; delete from cCore_ExtraFields where iFieldId = @p0", iFieldId);
                }
                return 1;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                sError = ex.Message;
                return 0;
            }
        }

        private static string MasterTable(string code, int iMasterTypeId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(code, "select sTableName from cCore_MasterTypes where iMasterTypeId = @p0", iMasterTypeId);
            // The as cast also yields null when the stored name is not a string, which callers
            // treat like a missing master type.
            return rows.Count > 0 ? rows[0]["sTableName"] as string : null;
        }

        private static string SqlType(int iDataType, int iSize)
        {
            if (iDataType == 8)
                return iSize > 0 ? "nvarchar(" + iSize + ")" : "nvarchar(max)";
            // Data type 6 uses the size as the scale with a precision of 18, so size 2 gives
            // decimal(18, 2). Any other type becomes int and its size is ignored.
            if (iDataType == 6)
                return "decimal(18, " + iSize + ")";
            return "int";
        }

        private static void SetCaption(string code, int iFieldId, int iLanguageId, string sCaption)
        {
            // A null caption leaves any stored caption untouched. Otherwise, the delete and insert
            // run in one batch, replacing the caption for that field and language.
            if (sCaption == null)
                return;
            CommonMethodsRepository.Query(code,
                "delete from cCore_ExtraFieldCaptions where iFieldId = @p0 and iLanguageId = @p1;"
                + "insert into cCore_ExtraFieldCaptions (iFieldId, iLanguageId, sCaption) values (@p0, @p1, @p2)",
                iFieldId, iLanguageId, sCaption);
        }
    }
}
