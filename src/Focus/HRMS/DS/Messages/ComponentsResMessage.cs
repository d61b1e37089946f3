using Focus.HRMS.UI.Models;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The components service's answer: the payroll components found, or a module's standard print layout.
    /// </summary>
    public class ComponentsResMessage : ResponseMessage
    {
        public StandardPrintLayoutsModel standardPrintLayoutsModel { get; set; }

        public List<ComponentsDS> lstData { get; set; }
    }
}
