/*
 * Describes one dated revision of the professional-tax parameter: how the tax is calculated, what
 * it is based on, the earnings and deductions involved and its slabs.
 */
using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A revision of the professional-tax system parameter.
    /// </summary>
    public class PTDS
    {
        public int iPTDetailsId { get; set; }

        public int iSysParameterId { get; set; }

        public int dDateOfRevision { get; set; }

        public int dDateOfApplicable { get; set; }

        public int iCalculationType { get; set; }

        public int iPTBasicType { get; set; }

        public List<SysPar_PTEarDed_DetailsDS> sysparEarDecDetailsList { get; set; }

        /// <summary>
        /// Each slab points back to this revision through its own iPTDetailsId.
        /// </summary>
        public List<PTSlabDetailsDS> ptslabdetails { get; set; }
    }
}
