using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A revision of the gratuity system parameter: its details, slabs, components and rules.
    /// </summary>
    public class SysPar_GratuityDS
    {
        public int dDateOfRevision { get; set; }

        public int dDateOfApplicable { get; set; }

        public SysPar_Gratuity_DetailsDS sysPar_Gratuity_DetailsDS { get; set; }

        public List<SysPar_GratuitySlab_DetailsDS> sysPar_GratuitySlab_DetailsDS { get; set; }

        public List<SysPar_GratuityEarDed_DetailsDS> sysPar_GratuityEarDed_DetailsDS { get; set; }

        public RulesDS rulesDS { get; set; }
    }
}
