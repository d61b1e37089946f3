using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A loan template (cPay_Templates) with its components.
    /// </summary>
    public class LoanDS
    {
        public int iTemplateID { get; set; }

        public List<Loan_DetailsDS> loan_DetailsDSList { get; set; }
    }
}
