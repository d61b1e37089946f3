using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A leave template (cPay_Templates) with its components.
    /// </summary>
    public class LeaveDS
    {
        public int iTemplateID { get; set; }

        public List<Leave_DetailsDS> details { get; set; }
    }
}
