using Focus.HRMS.DS;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// An employees' state insurance revision as the system-parameter screen shows it.
    /// </summary>
    public class ESIView
    {
        public ESIDS eSIDS { get; set; }
    }
}
