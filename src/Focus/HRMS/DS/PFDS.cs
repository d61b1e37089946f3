using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A revision of the provident-fund system parameter.
    /// </summary>
    public class PFDS
    {
        public int iPFDetailsId { get; set; }

        public int iSysParameterId { get; set; }

        public int dDateOfRevision { get; set; }

        public int dDateOfApplicable { get; set; }

        public List<SysParPFEarDed_DetailsDS> SysParPFEarDed_DetailsList { get; set; }
    }
}
