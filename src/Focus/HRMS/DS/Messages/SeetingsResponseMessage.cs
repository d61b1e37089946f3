using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The company's payroll preferences and program settings.
    /// </summary>
    public class SeetingsResponseMessage : ResponseMessage
    {
        public List<PreferenceValue_DetailsDS> preferenceValue_DetailsDSList { get; set; }

        public SettingsDS settingsDS { get; set; }
    }
}
