using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A pay group with its revisions (cPay_PayGroup_Details), the latest first.
    /// </summary>
    public class PayGroupDS
    {
        public int iPayGroupId { get; set; }

        public List<PayGroup_DetailsDS> payGroupDetailsList { get; set; }
    }
}
