using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// An earning component of an earning template as revised on dDateOfRevision.
    /// </summary>
    public class Earning_DetailsDS
    {
        public int iEarningDetailsID { get; set; }

        public int iTemplateId { get; set; }

        public int iComponentId { get; set; }

        public int iCalculationType { get; set; }

        /// <summary>
        /// The system parameter it is calculated by; in an export, the parameter's kind (SystemParameterTypes).
        /// </summary>
        public int iSysParameterID { get; set; }

        public int dDateOfRevision { get; set; }

        public int dDateOfApplicable { get; set; }

        public List<Earnings_EmpSatus_DetailsDS> earnings_EmpSatus_DetailsDS { get; set; }
    }
}
