using Focus.HRMS.DS;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The program settings as the component settings show them.
    /// </summary>
    public class SettingsView
    {
        public SettingsView()
        {
            settingsDS = new SettingsDS();
        }

        public SettingsDS settingsDS { get; set; }

        public int bIsMultiSwipe { get { return settingsDS.bIsMultiSwipe; } }

        public int bAllowFILO { get { return settingsDS.bAllowFILO; } }
    }
}
