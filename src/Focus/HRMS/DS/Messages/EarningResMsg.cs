using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The earning templates found.
    /// </summary>
    public class EarningResMsg : ResponseMessage
    {
        public List<EarningDS> earningDS { get; set; }
    }
}
