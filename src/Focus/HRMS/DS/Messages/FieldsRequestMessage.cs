using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// A request to the fields service: the field, and the filter rules to save with it.
    /// </summary>
    public class FieldsRequestMessage
    {
        public FieldsDS fieldsDS { get; set; }

        public List<RulesConditionsDetailsDS> rulesConditionsDetailsDS { get; set; }
    }
}
