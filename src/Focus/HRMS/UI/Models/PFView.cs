using Focus.HRMS.DS;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A provident-fund revision as the system-parameter screen shows it.
    /// </summary>
    public class PFView
    {
        public PFDS pFDS { get; set; }
    }
}
