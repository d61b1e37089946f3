using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A revision of the employees' state insurance system parameter.
    /// </summary>
    public class ESIDS
    {
        public int iESIDetailsId { get; set; }

        public int iSysParameterId { get; set; }

        public int dDateOfRevision { get; set; }

        public int dDateOfApplicable { get; set; }

        public List<SysParESIEarDed_DetailsDS> sysparESIEarDecDetailsList { get; set; }
    }
}
