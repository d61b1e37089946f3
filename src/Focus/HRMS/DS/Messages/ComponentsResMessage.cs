using Focus.HRMS.UI.Models;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The components service's answer with a module's standard print layout.
    /// </summary>
    public class ComponentsResMessage
    {
        public StandardPrintLayoutsModel standardPrintLayoutsModel { get; set; }
    }
}
