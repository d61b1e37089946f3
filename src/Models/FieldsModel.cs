/*
 * Handles API-side work on custom fields by calling the HRMS field, layout and component services
 * and running raw SQL through the common-methods repository. Save, Delete and Load map between the
 * UI FieldsModel and a FieldsRequestMessage, and each stores the service message in sErrorMessage.
 * Load reverses what Save writes: the decimal count, the wrapped increment entries and the display
 * types come back as model properties, and rule-condition codes become readable text.
 * AddFieldInPageLayout places the field with the highest iFieldId on its module's default layout.
 * It does this by choosing a group through GetPageViewGroupId, collecting the layout's fields
 * through GetExistedFieldsInPageLayout, appending the new field and saving everything through
 * SavePageLayout. The remaining methods pass module lists, group lists and field-name checks
 * straight through to services.
 */
#region using directives
using Focus.Common.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.Linq;
#endregion using directives

namespace HrmsApi.Models
{
    public class FieldsModel
    {
        /// <summary>
        /// Holds the message from the latest Save, Delete or Load service call on this instance;
        /// SavePageLayout and GetAppModules declare a local with the same name, so they do not
        /// update it.
        /// </summary>
        private string sErrorMessage = string.Empty;

        /// <summary>
        /// Saves the specified fieldmodel.
        /// </summary>
        /// <param name="fieldmodel">The fieldmodel.</param>
        /// <returns></returns>
        public AcknowledgeType Save(Focus.HRMS.UI.Models.FieldsModel fieldmodel)
        {
            // Copies the UI model into a request message, applies the size rules that depend on
            // the data type, and sends the request to the field service that Factory resolves by
            // name.
            FieldsRequestMessage fieldsRequestMessage = new FieldsRequestMessage();
            FieldsResponseMessage fieldsResponseMessage = new FieldsResponseMessage();
            IFieldsService fieldService = Factory.GetObject<IFieldsService>("FieldsService");

            #region Mapping
            fieldsRequestMessage.fieldsDS = new FieldsDS();
            fieldsRequestMessage.fieldsDS.fieldInfoDS = new FieldInfoDS();
            fieldsRequestMessage.fieldsDS.fieldFormatInfoDS = new FieldFormatInfoDS();
            fieldsRequestMessage.fieldsDS.fieldmastertableDS = new FieldMasterTableDS();
            fieldsRequestMessage.fieldsDS.fieldmastertableDSlst = new List<FieldMasterTableDS>();
            fieldsRequestMessage.fieldsDS.incrementalCondition_DetailsDS = new List<ModuleFieldsIncrementDS>();
            fieldsRequestMessage.fieldsDS.fieldInfoDS.iGroupId = fieldmodel.FieldDS.fieldInfoDS.iGroupId;
            fieldsRequestMessage.fieldsDS.fieldInfoDS.bGroupType = fieldmodel.FieldDS.fieldInfoDS.bGroupType;
            fieldsRequestMessage.fieldsDS.sCaption = fieldmodel.FieldDS.sCaption;
            fieldsRequestMessage.fieldsDS.fieldInfoDS.sFieldName = fieldmodel.FieldDS.fieldInfoDS.sFieldName; 
            fieldsRequestMessage.fieldsDS.fieldInfoDS.sApiField = fieldmodel.FieldDS.fieldInfoDS.sApiField;           
            fieldsRequestMessage.fieldsDS.iDataTypeId = fieldmodel.FieldDS.iDataTypeId;
            fieldsRequestMessage.fieldsDS.fieldInfoDS.iDisplayControlType = fieldmodel.FieldDS.fieldInfoDS.iDisplayControlType;
            fieldsRequestMessage.fieldsDS.fieldInfoDS.iMinSize = fieldmodel.FieldDS.fieldInfoDS.iMinSize;
            fieldsRequestMessage.fieldsDS.fieldInfoDS.iMaxSize = fieldmodel.FieldDS.fieldInfoDS.iMaxSize;
            // Replaces the object built above with the caller's FieldDS, so the values copied on
            // the preceding lines do not reach the service unless FieldDS already holds the same
            // values.
            fieldsRequestMessage.fieldsDS = fieldmodel.FieldDS;
            fieldsRequestMessage.fieldsDS.iTransId = fieldmodel.FieldDS.iTransId;
            fieldsRequestMessage.fieldsDS.iFieldId = fieldmodel.FieldDS.iTransId;
            fieldsRequestMessage.fieldsDS.iModuleId = fieldmodel.iModuleId;
            // Each moduleIncrementList entry is unwrapped to its modulefieldsincrementDS and
            // appended to the increment list of fieldmodel.FieldDS; Load wraps these entries back
            // into ModuleIncrement objects.
            fieldmodel.moduleIncrementList.ToList().ForEach(p =>
            {
                fieldmodel.FieldDS.incrementalCondition_DetailsDS.Add(p.modulefieldsincrementDS);
            });
            // Rule conditions travel on the request message itself, beside fieldsDS rather than
            // inside it.
            fieldsRequestMessage.rulesConditionsDetailsDS = fieldmodel.rulesConditionsDetailsDS;
            fieldsRequestMessage.fieldsDS.fieldInfoDS.iDisplayType = fieldmodel.DisplayType;
            fieldsRequestMessage.fieldsDS.fieldInfoDS.iDisplayControlType = fieldmodel.DisplayControlType;
            fieldsRequestMessage.fieldsDS.fieldInfoDS.sDefaultValue = fieldmodel.DefaultValue;
            fieldsRequestMessage.fieldsDS.fieldInfoDS.iIntervalValue = fieldmodel.IntervalValue;
            // For data type 8 a non-empty default value fixes the maximum size to its length, e.g.
            // a default of "ABCDE" gives iMaxSize 5.
            if (fieldmodel.DataTypeId == 8 && !string.IsNullOrEmpty(fieldmodel.DefaultValue))
            {
                fieldsRequestMessage.fieldsDS.fieldInfoDS.iMaxSize = fieldmodel.DefaultValue.Length;
            }
            // For data type 6, iMaxSize carries the number of decimals rather than a size, e.g.
            // iNoofDecimals 2 sends iMaxSize 2; Load reads the value back into iNoofDecimals for
            // the same type.
            if (fieldmodel.DataTypeId == 6)
            {
                fieldsRequestMessage.fieldsDS.fieldInfoDS.iMaxSize = fieldmodel.iNoofDecimals;
            }
            // Only data type 13 sends MaximumValue; for other types fieldInfoDS keeps whatever
            // maximum it already holds.
            if (fieldmodel.DataTypeId == 13)
            {
                fieldsRequestMessage.fieldsDS.fieldInfoDS.MaximumValue = fieldmodel.MaximumValue;
            }
            #endregion Mapping

            // The service result is cast to FieldsResponseMessage, its message is kept in
            // sErrorMessage, and only the acknowledgement goes back to the caller.
            fieldsResponseMessage = (FieldsResponseMessage)fieldService.Save(fieldsRequestMessage);
            sErrorMessage = fieldsResponseMessage.message;
            return fieldsResponseMessage.Acknowledge;
        }

        /// <summary>
        /// Deletes the specified record identifier.
        /// </summary>
        /// <param name="RecordId">The record identifier.</param>
        /// <returns></returns>
        public AcknowledgeType Delete(string RecordId = null)
        {
            FieldsRequestMessage objFieldsRequestMessage = new FieldsRequestMessage();
            FieldsResponseMessage objFieldsResponseMessage = new FieldsResponseMessage();
            IFieldsService objFieldsService = Factory.GetObject<IFieldsService>("FieldsService");

            #region Mapping
            objFieldsRequestMessage.fieldsDS = new FieldsDS();
            objFieldsRequestMessage.fieldsDS.fieldInfoDS = new FieldInfoDS();
            objFieldsRequestMessage.fieldsDS.fieldFormatInfoDS = new FieldFormatInfoDS();
            objFieldsRequestMessage.fieldsDS.fieldmastertableDS = new FieldMasterTableDS();
            objFieldsRequestMessage.fieldsDS.fieldmastertableDSlst = new List<FieldMasterTableDS>();
            objFieldsRequestMessage.fieldsDS.incrementalCondition_DetailsDS = new List<ModuleFieldsIncrementDS>();

            // The request carries the FieldDS of a newly created UI model. The same RecordId
            // string is set as sFieldsList on that record and on its field-info and format-info
            // parts, and a null RecordId is passed through unchanged.
            Focus.HRMS.UI.Models.FieldsModel fieldsm = new Focus.HRMS.UI.Models.FieldsModel();
            objFieldsRequestMessage.fieldsDS = fieldsm.FieldDS;
            objFieldsRequestMessage.fieldsDS.sFieldsList = RecordId;
            objFieldsRequestMessage.fieldsDS.fieldInfoDS.sFieldsList = RecordId;
            objFieldsRequestMessage.fieldsDS.fieldFormatInfoDS.sFieldsList = RecordId;
            #endregion Mapping
            // As in Save, the response message is kept in sErrorMessage and the acknowledgement is
            // returned.
            objFieldsResponseMessage = (FieldsResponseMessage)objFieldsService.Delete(objFieldsRequestMessage);
            sErrorMessage = objFieldsResponseMessage.message;
            return objFieldsResponseMessage.Acknowledge;
        }

        /// <summary>
        /// Loads the specified record identifier.
        /// </summary>
        /// <param name="RecordId">The record identifier.</param>
        /// <returns></returns>
        public Focus.HRMS.UI.Models.FieldsModel Load(int RecordId)
        {
            // Fetches one field by id through FindBy and rebuilds a UI model from it: rule
            // conditions, increment entries, display types and the decimal count are mapped back,
            // then the codes in the rule conditions are turned into readable text.
            FieldsRequestMessage objFieldsRequestMessage = new FieldsRequestMessage();
            FieldsResponseMessage objFieldsResponseMessage = new FieldsResponseMessage();
            IFieldsService objFieldsService = Factory.GetObject<IFieldsService>("FieldsService");

            objFieldsRequestMessage.fieldsDS = new FieldsDS();
            objFieldsRequestMessage.fieldsDS.fieldInfoDS = new FieldInfoDS();
            objFieldsRequestMessage.fieldsDS.fieldFormatInfoDS = new FieldFormatInfoDS();
            objFieldsRequestMessage.fieldsDS.fieldmastertableDS = new FieldMasterTableDS();
            objFieldsRequestMessage.fieldsDS.fieldmastertableDSlst = new List<FieldMasterTableDS>();
            objFieldsRequestMessage.fieldsDS.incrementalCondition_DetailsDS = new List<ModuleFieldsIncrementDS>();
            #region Mapping
            Focus.HRMS.UI.Models.FieldsModel fieldsmodel = new Focus.HRMS.UI.Models.FieldsModel();
            fieldsmodel.FieldId = RecordId;
            fieldsmodel.FieldDS.iFieldId = RecordId;
            objFieldsRequestMessage.fieldsDS = fieldsmodel.FieldDS;
            #endregion Mapping
            objFieldsResponseMessage = (FieldsResponseMessage)objFieldsService.FindBy(objFieldsRequestMessage);
            // Rule conditions are read from the request's fieldsDS after FindBy, not from the
            // response, so they appear only if FindBy fills fieldmastertableDSlst on the object it
            // was given.
            if (objFieldsRequestMessage.fieldsDS.fieldmastertableDSlst != null)
            {
                if (objFieldsRequestMessage.fieldsDS.fieldmastertableDSlst.Count > 0)
                {
                    fieldsmodel.rulesConditionsDetailsDS = new List<RulesConditionsDetailsDS>();
                    for (int i = 0; i < objFieldsRequestMessage.fieldsDS.fieldmastertableDSlst.Count; i++)
                    {
                        // Each master-table row becomes one rule condition with its values as
                        // strings: iFilterOnColumn goes to iFieldId, iOperator to iOperatorId,
                        // sFilterOnColumnName to sFieldName and sFilterField to sValue.
                        fieldsmodel.rulesConditionsDetailsDS.Add(new RulesConditionsDetailsDS
                        {
                            iCompareWith = Helper.GetStringValue(objFieldsRequestMessage.fieldsDS.fieldmastertableDSlst[i].iCompareWith),
                            iConjunction = Helper.GetStringValue(objFieldsRequestMessage.fieldsDS.fieldmastertableDSlst[i].iConjunction),
                            iFieldId = Helper.GetStringValue(objFieldsRequestMessage.fieldsDS.fieldmastertableDSlst[i].iFilterOnColumn),
                            iOperatorId = Helper.GetStringValue(objFieldsRequestMessage.fieldsDS.fieldmastertableDSlst[i].iOperator),
                            sFieldName = Helper.GetStringValue(objFieldsRequestMessage.fieldsDS.fieldmastertableDSlst[i].sFilterOnColumnName),
                            sValue = Helper.GetStringValue(objFieldsRequestMessage.fieldsDS.fieldmastertableDSlst[i].sFilterField)
                        });
                    }
                }
            }

            // Increment entries found on the model's own FieldDS after FindBy are moved onto the
            // first response record, because the next step replaces FieldDS with that record and
            // would otherwise drop them.
            if (fieldsmodel.FieldDS.incrementalCondition_DetailsDS != null)
            {
                if (fieldsmodel.FieldDS.incrementalCondition_DetailsDS.Count > 0)
                {
                    objFieldsResponseMessage.fieldsDS[0].incrementalCondition_DetailsDS = fieldsmodel.FieldDS.incrementalCondition_DetailsDS;
                }
            }
            // Only the first returned record is used; when none is returned, FieldDS stays the
            // object that was sent.
            if (objFieldsResponseMessage.fieldsDS.Count > 0)
            {
                fieldsmodel.FieldDS = objFieldsResponseMessage.fieldsDS[0];
            }

            // Wraps each increment entry in a ModuleIncrement, which reverses the unwrapping that
            // Save performs.
            if (fieldsmodel.FieldDS.incrementalCondition_DetailsDS != null)
            {
                if (fieldsmodel.FieldDS.incrementalCondition_DetailsDS.Count > 0)
                {
                    fieldsmodel.FieldDS.incrementalCondition_DetailsDS.ToList().ForEach(p =>
                    {
                        fieldsmodel.moduleIncrementList.Add(new ModuleIncrement
                        {
                            modulefieldsincrementDS = p
                        });
                    });
                }
            }
            sErrorMessage = objFieldsResponseMessage.message;
            // DisplayType and DisplayControlType are lifted back from fieldInfoDS, mirroring where
            // Save writes them.
            fieldsmodel.DisplayType = fieldsmodel.FieldDS.fieldInfoDS.iDisplayType;
            fieldsmodel.DisplayControlType = fieldsmodel.FieldDS.fieldInfoDS.iDisplayControlType;
            // Reverses Save's rule for data type 6: the stored iMaxSize is the number of decimals.
            if (fieldsmodel.DataTypeId == 6)
            {
                fieldsmodel.iNoofDecimals = fieldsmodel.FieldDS.fieldInfoDS.iMaxSize;
            }

            #region add code to convert filedId value to respected value for dateFilter field AND Value

            // A single master model serves both lookups below that turn stored numbers into master
            // values.
            MastersModel masterm = new MastersModel(3001);
            if (fieldsmodel.rulesConditionsDetailsDS.Count > 0)
            {
                for (int i = 0; i < fieldsmodel.rulesConditionsDetailsDS.Count; i++)
                {
                    // This test runs on the raw number string, before the lines below rewrite
                    // iCompareWith into "Name|number" form; when the value is "2", sValue is taken
                    // as a master id and replaced by its master value.
                    if (fieldsmodel.rulesConditionsDetailsDS[i].iCompareWith == "2")
                    {
                        fieldsmodel.rulesConditionsDetailsDS[i].sValue = masterm.GetMasterValue(Helper.GetIntValue(fieldsmodel.rulesConditionsDetailsDS[i].sValue));
                    }
                    // Each code is rewritten as the enum member name, a pipe and the number, e.g.
                    // operator 3 becomes "<Operators name for 3>|3". When the enum has no member
                    // for the number, Enum.GetName returns null and the text starts with the pipe,
                    // as in "|7".
                    fieldsmodel.rulesConditionsDetailsDS[i].iConjunction = Enum.GetName(typeof(Focus.HRMS.DS.Conjunction), Helper.GetIntValue(fieldsmodel.rulesConditionsDetailsDS[i].iConjunction)) + "|" + Helper.GetIntValue(fieldsmodel.rulesConditionsDetailsDS[i].iConjunction);
                    fieldsmodel.rulesConditionsDetailsDS[i].iOperatorId = Enum.GetName(typeof(Focus.Common.DataStructs.Operators), Helper.GetIntValue(fieldsmodel.rulesConditionsDetailsDS[i].iOperatorId)) + "|" + Helper.GetIntValue(fieldsmodel.rulesConditionsDetailsDS[i].iOperatorId);
                    fieldsmodel.rulesConditionsDetailsDS[i].iCompareWith = Enum.GetName(typeof(Focus.Common.DataStructs.CompareWith), Helper.GetIntValue(fieldsmodel.rulesConditionsDetailsDS[i].iCompareWith)) + "|" + Helper.GetIntValue(fieldsmodel.rulesConditionsDetailsDS[i].iCompareWith);
                    fieldsmodel.rulesConditionsDetailsDS[i].iFieldId = Enum.GetName(typeof(FilterDateFields), Helper.GetIntValue(fieldsmodel.rulesConditionsDetailsDS[i].iFieldId)) + "|" + Helper.GetIntValue(fieldsmodel.rulesConditionsDetailsDS[i].iFieldId);
                    // A field id with no FilterDateFields name leaves the part before the pipe
                    // empty. Such an id is looked up as a master value instead, e.g. "|1234"
                    // becomes the master value for 1234 and loses the pipe form.
                    if (string.IsNullOrEmpty(fieldsmodel.rulesConditionsDetailsDS[i].iFieldId.Split('|')[0]))
                    {
                        fieldsmodel.rulesConditionsDetailsDS[i].iFieldId = masterm.GetMasterValue(Helper.GetIntValue(fieldsmodel.rulesConditionsDetailsDS[i].iFieldId.Split('|')[1]));
                    }
                }
            }
            #endregion add code to convert filedId value to respected value for dateFilter field AND Value
            return fieldsmodel;
        }

        /// <summary>
        /// Adds the field in page layout.
        /// </summary>
        /// <param name="iDisplayType">Type of the i display.</param>
        /// <returns></returns>
        public AcknowledgeType AddFieldInPageLayout(int iDisplayType)
        {
            // Adds the field with the highest iFieldId in cPay_FieldInfo to its module's default
            // layout and saves that layout. It takes no field id, so it acts on whichever field is
            // newest by id at call time. It returns Failure when no such layout exists, and
            // otherwise the acknowledgement of the layout save.
            new GenericMethods();
            LayoutDS layoutObj = new LayoutDS();
            FieldsModel fieldm = new FieldsModel();
            PageViewFieldDS objPageViewField = new PageViewFieldDS();
            // MAX(iFieldId) selects a single field; the join with cCore_Fields adds that field's
            // core columns, which the lines below read by name.
            string sSql = string.Format(@"SELECT * FROM cPay_FieldInfo FI INNER JOIN cCore_Fields CF on CF.iFieldId = FI.iFieldId WHERE FI.iFieldId IN(SELECT MAX(iFieldId) FROM cPay_FieldInfo)");
            string errorMessage = string.Empty;
            ICommonMethodsRepository commonMethods = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");
            List<RowValue> rowValueListGet = commonMethods.GetSQLQueryRowsValueList(sSql, ref errorMessage);
            // If the query returns no row, objPageViewField keeps its initial values and the
            // layout lookup below runs with its unset iFieldId.
            if (rowValueListGet.Count > 0)
            {
                objPageViewField.iFieldId = Helper.GetIntValue(rowValueListGet[0]["iFieldId"]);
                objPageViewField.iModuleGroupId = Helper.GetIntValue(rowValueListGet[0]["iGroupId"]);
                objPageViewField.sDefaultValue = Helper.GetStringValue(rowValueListGet[0]["sDefaultValue"]);
                objPageViewField.iDisplayControlType = Helper.GetIntValue(rowValueListGet[0]["iDisplayControlType"]);
                objPageViewField.iDisplayOrder = Helper.GetIntValue(rowValueListGet[0]["iFieldOrder"]);
                objPageViewField.sCaption = Helper.GetStringValue(rowValueListGet[0]["sFieldName"]);
                objPageViewField.iDataTypeId = Helper.GetIntValue(rowValueListGet[0]["iDataTypeId"]);
                // The display type comes from the caller, and the new field occupies one row and
                // one column.
                objPageViewField.iType = iDisplayType;
                objPageViewField.iRowSpan = 1;
                objPageViewField.iColSpan = 1;
            }
            // Finds the module that owns the field through vPay_Fields.iTypeId, then that module's
            // default layout with iLayoutType 2; only the first row is used.
            string sSQLcmd = string.Format(@"select distinct iLayoutId,iLayoutType,iModuleId,sLayoutName,bIsDefault from cPay_Layout where iModuleId in(select iTypeId from vPay_Fields where iFieldId={0}) and bIsDefault=1 and iLayoutType=2 ", objPageViewField.iFieldId);
            List<RowValue> layoutRows = commonMethods.GetSQLQueryRowsValueList(sSQLcmd, ref errorMessage);
            if (layoutRows.Count > 0)
            {
                objPageViewField.iLayoutId = Helper.GetIntValue(layoutRows[0]["iLayoutId"]);
                layoutObj.iLayoutType = Helper.GetIntValue(layoutRows[0]["iLayoutType"]);
                string Layoutname = Helper.GetStringValue(layoutRows[0]["sLayoutName"]);
                bool bIsDefault = Helper.GetBoolValue(layoutRows[0]["bIsDefault"]);
                // bTableType decides where the field lands: GetExistedFieldsInPageLayout adds it
                // to the header fields for 0 and to the body fields for 1. It stays 0 when
                // vPay_Fields returns no row.
                string sSQLcmd1 = string.Format(@"select iTypeId,bTableType from vPay_Fields where iFieldId={0}", objPageViewField.iFieldId);
                int bTableType = 0;
                List<RowValue> rowValueList1 = commonMethods.GetSQLQueryRowsValueList(sSQLcmd1, ref errorMessage);
                if (rowValueList1.Count > 0)
                {
                    bTableType = Helper.GetIntValue(rowValueList1[0]["bTableType"]);
                    objPageViewField.iModuleId = Helper.GetIntValue(rowValueList1[0]["iTypeId"]);
                }
                // GetPageViewGroupId returns the layout group that already holds the most fields
                // of the field's module group, or 0 when none do.
                int iGroupId = GetPageViewGroupId(objPageViewField.iLayoutId, objPageViewField.iModuleGroupId);
                string sSqlqry = string.Format(@"SELECT DISTINCT iGroupId,sCaption,sGroupName,iLayoutId FROM cPay_PageViewGroups WHERE iLayoutId={0}", objPageViewField.iLayoutId);
                List<RowValue> rowValueList2 = commonMethods.GetSQLQueryRowsValueList(sSqlqry, ref errorMessage);
                bool result = false;
                // The group is chosen in three steps: the group from GetPageViewGroupId if this
                // layout has it, otherwise a group named "General", otherwise the layout's first
                // group. When the layout has no groups, iGroupId, sGroupName and sGroupCaption
                // stay unset.
                if (rowValueList2.Count > 0)
                {
                    for (int i = 0; i < rowValueList2.Count; i++)
                    {
                        int GroupId = Helper.GetIntValue(rowValueList2[i]["iGroupId"]);
                        if (iGroupId == GroupId)
                        {
                            result = true;
                            objPageViewField.iGroupId = Helper.GetIntValue(rowValueList2[i]["iGroupId"]);
                            objPageViewField.sGroupName = Helper.GetStringValue(rowValueList2[i]["sGroupName"]);
                            objPageViewField.sGroupCaption = Helper.GetStringValue(rowValueList2[i]["sCaption"]);
                            break;
                        }
                    }
                }
                if (result == false)
                {
                    for (int j = 0; j < rowValueList2.Count; j++)
                    {
                        string sGroupName = Helper.GetStringValue(rowValueList2[j]["sGroupName"]);
                        if (sGroupName == "General")
                        {
                            result = true;
                            objPageViewField.iGroupId = Helper.GetIntValue(rowValueList2[j]["iGroupId"]);
                            objPageViewField.sGroupName = Helper.GetStringValue(rowValueList2[j]["sGroupName"]);
                            objPageViewField.sGroupCaption = Helper.GetStringValue(rowValueList2[j]["sCaption"]);
                            break;
                        }
                    }
                    if (result == false && rowValueList2.Count > 0)
                    {
                        result = true;
                        objPageViewField.iGroupId = Helper.GetIntValue(rowValueList2[0]["iGroupId"]);
                        objPageViewField.sGroupName = Helper.GetStringValue(rowValueList2[0]["sGroupName"]);
                        objPageViewField.sGroupCaption = Helper.GetStringValue(rowValueList2[0]["sCaption"]);
                    }
                }
                // Row and column indexes come from GetMaxColRowIndex for the chosen layout, group
                // and table type; a null result leaves them at their initial values.
                PageViewFieldRepository pageViewFieldRpstry = Factory.GetObject<PageViewFieldRepository>("cPay_PageViewFieldRepository");
                PageViewFieldDS pageViewFieldDs = pageViewFieldRpstry.GetMaxColRowIndex(objPageViewField.iLayoutId, objPageViewField.iGroupId, bTableType);
                if (pageViewFieldDs != null)
                {
                    objPageViewField.iRowIndex = pageViewFieldDs.iRowIndex;
                    objPageViewField.iColIndex = pageViewFieldDs.iColIndex;
                }
                layoutObj.iLayoutId = objPageViewField.iLayoutId;
                layoutObj.bIsDefault = bIsDefault;
                layoutObj.iModuleId = objPageViewField.iModuleId;
                layoutObj.sLayoutName = Layoutname;
                // Loads the layout's current header and body fields with the new field appended.
                // The whole set is then saved through SavePageLayout on the separate FieldsModel
                // made above, which works because that method reads no instance state.
                Focus.HRMS.UI.Models.LayoutDetailsModel layoutDetailsModel = GetExistedFieldsInPageLayout(Helper.GetStringValue(objPageViewField.iLayoutId), Helper.GetStringValue(objPageViewField.iGroupId), objPageViewField, bTableType);
                AcknowledgeType objAcknowledgeType = fieldm.SavePageLayout(layoutDetailsModel, layoutObj);
                // After the save, the files named from the company code, "HcmData_" and an id are
                // deleted, first for the layout id and then for the module id, e.g. layout 12 and
                // module 40 give names ending HcmData_12 and HcmData_40.
                GZipHelper.DeleteMultipleFiles(Helper.GetCompanyCode + "HcmData_" + objPageViewField.iLayoutId.ToString());
                GZipHelper.DeleteMultipleFiles(Helper.GetCompanyCode + "HcmData_" + objPageViewField.iModuleId.ToString());
                return objAcknowledgeType;
            }

            // Reached when the field's module has no default layout of type 2, so nothing is
            // saved.
            return AcknowledgeType.Failure;
        }

        /// <summary>
        /// Gets the page view group identifier.
        /// </summary>
        /// <param name="iLayoutId">The i layout identifier.</param>
        /// <param name="iModuleGroupId">The i module group identifier.</param>
        /// <returns></returns>
        public int GetPageViewGroupId(int iLayoutId, int iModuleGroupId)
        {
            // For each layout group, counts the fields that belong to iModuleGroupId and already
            // sit on layout iLayoutId, then returns the group with the highest count. For example,
            // matching fields placed in groups 4, 4 and 7 give counts 4:2 and 7:1, so 4 is
            // returned. On a tie the group seen first wins, and with no matching field the result
            // is 0.
            string sErrormsg = string.Empty;
            List<int> iFieldList1 = new List<int>();
            List<int> iFieldList2 = new List<int>();

            ICommonMethodsRepository commonMethods = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");
            // First list: every field in the module group.
            string sSqlqry = string.Format(@"SELECT iFieldId from cPay_FieldInfo where iGroupId in ({0})", iModuleGroupId);
            List<RowValue> rowValueList1 = commonMethods.GetSQLQueryRowsValueList(sSqlqry, ref sErrormsg);
            for (int i = 0; i < rowValueList1.Count; i++)
            {
                iFieldList1.Add(Helper.GetIntValue(rowValueList1[i]["iFieldId"]));
            }
            // Second list: every field already placed on the layout, in any group.
            string sSql = string.Format(@"select iFieldId from cPay_PageViewField where iLayoutId in ({0})", iLayoutId);
            List<RowValue> rowValueList2 = commonMethods.GetSQLQueryRowsValueList(sSql, ref sErrormsg);
            for (int i = 0; i < rowValueList2.Count; i++)
            {
                iFieldList2.Add(Helper.GetIntValue(rowValueList2[i]["iFieldId"]));
            }
            List<int> elements = new List<int>();
            // The nested scan compares every module-group field with every layout field, and each
            // match runs one more query for that field's groups on the layout. A field id listed
            // twice in either list therefore adds its groups twice.
            for (int i = 0; i < iFieldList1.Count; i++)
            {
                for (int j = 0; j < iFieldList2.Count; j++)
                {
                    if (iFieldList1[i] == iFieldList2[j])
                    {
                        string sSqlgrp = string.Format(@"select iGroupId from cPay_PageViewField where iLayoutId in ({0}) and iFieldId in ({1})", iLayoutId, iFieldList2[j]);
                        List<RowValue> rowValueList3 = commonMethods.GetSQLQueryRowsValueList(sSqlgrp, ref sErrormsg);
                        for (int k = 0; k < rowValueList3.Count; k++)
                        {
                            elements.Add(Helper.GetIntValue(rowValueList3[k]["iGroupId"]));
                        }
                    }
                }
            }
            // Collapses the collected group ids into distinct ids with their occurrence counts,
            // kept in order of first appearance.
            var itemGroups =
            (from iGroupId in elements
             group iGroupId by iGroupId into c
             select new
             {
                 Key = c.Key,
                 total = c.Count()
             }).ToList();
            int max = 0;
            int maxGroupId = 0;
            foreach (var itemGroup in itemGroups)
            {
                // Only a strictly larger total replaces the current best, which is why the
                // earliest group wins a tie.
                if (itemGroup.total > max)
                {
                    maxGroupId = itemGroup.Key;
                    max = itemGroup.total;
                }
            }
            return maxGroupId;
        }

        /// <summary>
        /// Gets the existed fields in page layout.
        /// </summary>
        /// <param name="iLayoutId">The i layout identifier.</param>
        /// <param name="iGroupId">The i group identifier.</param>
        /// <param name="pageViewFieldDS">The page view field ds.</param>
        /// <param name="bTableType">Type of the b table.</param>
        /// <returns></returns>
        public Focus.HRMS.UI.Models.LayoutDetailsModel GetExistedFieldsInPageLayout(string iLayoutId = null, string iGroupId = null, PageViewFieldDS pageViewFieldDS = null, int bTableType = 0)
        {
            GenericMethods s = new GenericMethods();
            Focus.HRMS.UI.Models.LayoutDetailsModel layoutDetailsModel = new Focus.HRMS.UI.Models.LayoutDetailsModel();
            // iLayoutId and iGroupId must hold integer text, because int.Parse throws on null or
            // non-numeric input.
            layoutDetailsModel = s.GetLayoutDetails(int.Parse(iLayoutId), int.Parse(iGroupId), null);
            if (layoutDetailsModel.headerFields != null)
            {
                // Existing fields whose iFieldId lies between 75000 and 90000 inclusive get
                // bInternalStdField 1 before the layout is saved, e.g. 80000 is marked and 90001
                // is not; the same rule runs on the body list below.
                if (layoutDetailsModel.headerFields.Where(x => x.iFieldId >= 75000 && x.iFieldId <= 90000).ToList().Count() > 0)
                {
                    layoutDetailsModel.headerFields.Where(x => x.iFieldId >= 75000 && x.iFieldId <= 90000).ToList().ForEach(y =>
                    {
                        y.bInternalStdField = 1;
                    });
                }
            }
            if (layoutDetailsModel.bodyFieldDs != null)
            {
                if (layoutDetailsModel.bodyFieldDs.Where(x => x.iFieldId >= 75000 && x.iFieldId <= 90000).ToList().Count() > 0)
                {
                    layoutDetailsModel.bodyFieldDs.Where(x => x.iFieldId >= 75000 && x.iFieldId <= 90000).ToList().ForEach(y =>
                    {
                        y.bInternalStdField = 1;
                    });
                }
            }
            // The new field goes to the header list for bTableType 0 and to the body list for 1;
            // any other value leaves it out of the layout.
            if (bTableType == 0)
            {
                layoutDetailsModel.headerFields.Add(pageViewFieldDS);
            }
            else if (bTableType == 1)
            {
                layoutDetailsModel.bodyFieldDs.Add(pageViewFieldDS);
            }
            return layoutDetailsModel;
        }

        /// <summary>
        /// Saves the page layout.
        /// </summary>
        /// <param name="layoutDetailsModel">The layout details model.</param>
        /// <param name="layoutObj">The layout object.</param>
        /// <returns></returns>
        public AcknowledgeType SavePageLayout(Focus.HRMS.UI.Models.LayoutDetailsModel layoutDetailsModel, LayoutDS layoutObj = null)
        {
            // This local hides the class field, so the layout service's message is not kept after
            // the call.
            string sErrorMessage = string.Empty;
            LayoutResponseMessage layoutResponseMessage = new LayoutResponseMessage();
            LayoutRequestMessage layoutRequestMessage = new LayoutRequestMessage();
            ILayoutService layoutService = Factory.GetObject<ILayoutService>("LayoutService");
            // layoutObj must be non-null despite its default, because the header and body lists
            // are set on it directly, replacing any lists it already carried.
            layoutObj.headerPageViewFieldDS = layoutDetailsModel.headerFields;
            layoutObj.bodyPageViewFieldDS = layoutDetailsModel.bodyFieldDs;
            #region Mapping
            layoutRequestMessage.layoutDS = layoutObj;
            #endregion Mapping
            // The layout service's Acknowledge is cast to AcknowledgeType for callers such as
            // AddFieldInPageLayout.
            layoutResponseMessage = (LayoutResponseMessage)layoutService.Save(layoutRequestMessage);
            sErrorMessage = layoutResponseMessage.Message;
            return (AcknowledgeType)layoutResponseMessage.Acknowledge;
        }

        /// <summary>
        /// Gets the application modules.
        /// </summary>
        /// <returns></returns>
        public IResponseMessage GetAppModules()
        {
            // Returns the components service's response unchanged; the message filled through the
            // ref argument is lost when the method ends.
            string sErrorMessage = string.Empty;
            ComponentsService objComponentsService = Factory.GetObject<ComponentsService>("ComponentsService");
            return objComponentsService.GetFormCustomizableModule(ref sErrorMessage);
        }

        /// <summary>
        /// Gets the module fields group.
        /// </summary>
        /// <param name="iModuleId">The i module identifier.</param>
        /// <returns></returns>
        public List<IdValuePair<string>> GetModuleFieldsGroup(int iModuleId)
        {
            // Collects the module's field groups for group type 0 and then type 1, in that order,
            // into one list.
            Focus.HRMS.UI.Models.MastersModel masterService = new Focus.HRMS.UI.Models.MastersModel();
            List<IdValuePair<string>> groupType = new List<IdValuePair<string>>();
            for (int i = 0; i < 2; i++)
            {
                // Each pair is swapped so that the pair's value becomes ID and its key becomes
                // Value.
                foreach (Focus.Common.DataStructs.IdValuePair p in masterService.GetGroupValueNamePair(i, 0, iModuleId)
                    .Select(p => new Focus.Common.DataStructs.IdValuePair
                    {
                        ID = p.Value,
                        Value = p.Key
                    }).ToList())
                {
                    // Value is converted with as, so a key that is not a string gives a null Value
                    // rather than an exception; sID carries the FieldsGroupType name for the type
                    // being read.
                    groupType.Add(new IdValuePair<string>
                    {
                        ID = p.ID,
                        Value = p.Value as string,
                        sID = i == 0 ? Enum.GetName(typeof(FieldsGroupType), 0) : Enum.GetName(typeof(FieldsGroupType), 1)
                    });
                }
            }
            return groupType;
        }
        public bool CheckForFieldName(string FieldName, int iModuleId)
        {
            // Returns the field service's answer on whether FieldName is already used in module
            // iModuleId.
            IFieldsService objFieldsService = Factory.GetObject<IFieldsService>("FieldsService");

            return objFieldsService.IsFieldNameAlreadyUsed(FieldName, iModuleId);
        }
    }
}
