using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The payroll components found.
    /// </summary>
    public class ComponentsResMessage : ResponseMessage
    {
        public List<ComponentsDS> lstData { get; set; }
    }
}
