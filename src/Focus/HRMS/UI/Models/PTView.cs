using Focus.HRMS.DS;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A professional-tax revision as the system-parameter screen shows it.
    /// </summary>
    public class PTView
    {
        public PTDS pTDS { get; set; }

        public int dDateOfApplicable { get; set; }

        public int dDateOfRevision { get; set; }
    }
}
