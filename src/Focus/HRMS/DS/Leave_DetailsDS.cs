using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A leave component of a leave template as revised on dDateOfRevision.
    /// </summary>
    public class Leave_DetailsDS
    {
        public int iLeavesDetailsId { get; set; }

        public int iTemplateId { get; set; }

        public int iComponentId { get; set; }

        public int dDateOfRevision { get; set; }

        public int dDateOfApplicable { get; set; }

        public List<LeaveEligibilitySlabDS> EligibilitySlab { get; set; }

        /// <summary>
        /// The leave components grouped with it.
        /// </summary>
        public List<LeaveGroup_DetailsDs> LeaveGroup_DetailsDs { get; set; }

        public List<Leaves_EmpSatus_DetailsDS> leaves_EmpSatus_DetailsDS { get; set; }

        public List<LeavesSalarySlabDS> SalarySlabs { get; set; }
    }
}
