using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The fields service's answer: the outcome, its message and the fields found.
    /// </summary>
    public class FieldsResponseMessage : IResponseMessage
    {
        public FieldsResponseMessage()
        {
            fieldsDS = new List<FieldsDS>();
        }

        public AcknowledgeType Acknowledge { get; set; }

        public string message { get; set; }

        public List<FieldsDS> fieldsDS { get; set; }
    }
}
