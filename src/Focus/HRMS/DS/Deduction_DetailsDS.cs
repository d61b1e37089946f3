using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A deduction component of a deduction template as revised on dDateOfRevision.
    /// </summary>
    public class Deduction_DetailsDS
    {
        public int iDeductionDetailsID { get; set; }

        public int iTemplateID { get; set; }

        public int iComponentID { get; set; }

        public int iCalculationType { get; set; }

        /// <summary>
        /// The system parameter it is calculated by; in an export, the parameter's kind (SystemParameterTypes).
        /// </summary>
        public int iSysParameterID { get; set; }

        public int dDateOfRevision { get; set; }

        public int dDateOfApplicable { get; set; }

        public List<Deductions_EmpSatus_DetailsDS> deductions_EmpSatus_DetailsDS { get; set; }
    }
}
