using Focus.HRMS.DS;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A gratuity revision as the system-parameter screen shows it, with its rules.
    /// </summary>
    public class GRATUITYView
    {
        public SysPar_GratuityDS GratuityDS { get; set; }

        public RulesDS rulesDS { get; set; }
    }
}
