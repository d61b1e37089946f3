using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The company's payroll preferences.
    /// </summary>
    public class SeetingsResponseMessage
    {
        public List<PreferenceValue_DetailsDS> preferenceValue_DetailsDSList { get; set; }
    }
}
