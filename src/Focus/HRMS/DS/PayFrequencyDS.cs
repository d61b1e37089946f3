using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A pay frequency (cPay_PayFrequency) with its revisions.
    /// </summary>
    public class PayFrequencyDS : EntityBase
    {
        public int iPayFrequencyID { get; set; }

        public string sName { get; set; }

        public bool IsDefault { get; set; }

        public List<PayFrequency_DetailsDS> payFrequencyDetailsList { get; set; }
    }
}
