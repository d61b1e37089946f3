using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The components service's answer: the outcome, its message and the modules found (ID the module id,
    /// Value its name).
    /// </summary>
    public class ComponentsResponseMessage : IResponseMessage
    {
        public AcknowledgeType Acknowledge { get; set; }

        public string Message { get; set; }

        public List<IdValuePair<string>> lstModules { get; set; }
    }
}
