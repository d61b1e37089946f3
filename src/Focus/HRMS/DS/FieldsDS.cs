using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A custom field of a module: its core definition, its HRMS info, its filter rules and its numbering.
    /// </summary>
    public class FieldsDS
    {
        public int iFieldId { get; set; }

        /// <summary>
        /// The field being edited; 0 for a new field.
        /// </summary>
        public int iTransId { get; set; }

        public int iModuleId { get; set; }

        public string sCaption { get; set; }

        public int iDataTypeId { get; set; }

        public FieldInfoDS fieldInfoDS { get; set; }

        public FieldFormatInfoDS fieldFormatInfoDS { get; set; }

        public FieldMasterTableDS fieldmastertableDS { get; set; }

        public List<FieldMasterTableDS> fieldmastertableDSlst { get; set; }

        public List<ModuleFieldsIncrementDS> incrementalCondition_DetailsDS { get; set; }

        /// <summary>
        /// Comma-separated ids of the fields a delete applies to.
        /// </summary>
        public string sFieldsList { get; set; }
    }
}
