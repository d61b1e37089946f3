using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The loan templates found.
    /// </summary>
    public class LoanResponseMessage : ResponseMessage
    {
        public List<LoanDS> loanDSList { get; set; }
    }
}
