using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// The preferences exported to a country's template file: the system parameters and the components.
    /// </summary>
    public class ExportPreferencesDS
    {
        public PTDS PT_Details { get; set; }

        public PFDS PF_Details { get; set; }

        public ESIDS ESI_Details { get; set; }

        public SysPar_GratuityDS SysPar_GratuityDS { get; set; }

        public EtdsDS EtdsDS { get; set; }

        public List<APIPreferencesDS> ListAPIPreferencesDS { get; set; }
    }
}
