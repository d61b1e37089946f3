using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A loan component of a loan template as revised on dDateOfRevision.
    /// </summary>
    public class Loan_DetailsDS
    {
        public int iLoanDetailsId { get; set; }

        public int iTemplateId { get; set; }

        public int iComponentId { get; set; }

        public int dDateOfRevision { get; set; }

        public int dDateOfApplicable { get; set; }

        public List<Loans_EmpSatus_DetailsDS> loans_EmpSatus_DetailsDS { get; set; }
    }
}
