using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The deduction templates found.
    /// </summary>
    public class DeductionResponseMessage : ResponseMessage
    {
        public List<DeductionDS> deductionDS { get; set; }
    }
}
