using Focus.HRMS.DS.Messages;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    public interface ILayoutService
    {
        /// <summary>
        /// Runs the rule procedure sSPName on the database of the company iCompanyId (0: the login's company), each of
        /// its parameters taking the value of the input of the same name, and returns its rows as pairs of their first
        /// (Key) and second (Value) columns.
        /// </summary>
        List<KeyValuePair> GetRuleSPValues(List<KeyValuePair> lstInParams, string sSPName, int iCompanyId);

        /// <summary>
        /// Saves the layout (a new one when iLayoutId is 0) and, in each group its field lists hold fields of,
        /// puts those fields in place of the group's fields. Answers a LayoutResponseMessage.
        /// </summary>
        IResponseMessage Save(LayoutRequestMessage request);

        /// <summary>
        /// The render description of the module's default layout: its groups with their header and grid fields;
        /// with a record, its header values and grid rows. The parameters set header values of their own.
        /// </summary>
        AppPageRender Api_TransactionPageRender(int iModuleId, int iRecordId, Dictionary<string, object> parameters = null);

        /// <summary>
        /// The module's default layout with its header and grid fields, null when it has none.
        /// </summary>
        LayoutDS GetDefaultLayout(int iModuleId);

        /// <summary>
        /// The choices of a combo box: the sValueColumn and sTextColumn of the rows of sTableAndCondition (a table or
        /// view, with a where clause when given).
        /// </summary>
        List<ComboBoxItems> GetCheckComboItems(string sValueColumn, string sTextColumn, string sTableAndCondition);

        /// <summary>
        /// The id of the field (vPay_Fields) named sFieldName of the type iTypeId, on the table sExternalTableName, in
        /// the language; 0 when there is none.
        /// </summary>
        int GetFieldId(string sFieldName, int iTypeId, string sExternalTableName, int iLanguageId);
    }
}
