using Focus.HRMS.DS.Messages;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The custom fields of the modules.
    /// </summary>
    public interface IFieldsService
    {
        /// <summary>
        /// Adds the field (iFieldId 0) or changes it, with its filter rules and its numbering; answers a FieldsResponseMessage.
        /// </summary>
        IResponseMessage Save(FieldsRequestMessage request);

        /// <summary>
        /// Removes the fields whose ids fieldsDS.sFieldsList lists; answers a FieldsResponseMessage.
        /// </summary>
        IResponseMessage Delete(FieldsRequestMessage request);

        /// <summary>
        /// Finds the field fieldsDS.iFieldId; its filter rules and numbering also go into the request's fieldsDS.
        /// Answers a FieldsResponseMessage.
        /// </summary>
        IResponseMessage FindBy(FieldsRequestMessage request);

        /// <summary>
        /// Whether the module already has a field of that name (ignoring case).
        /// </summary>
        bool IsFieldNameAlreadyUsed(string sFieldName, int iModuleId);
    }
}
