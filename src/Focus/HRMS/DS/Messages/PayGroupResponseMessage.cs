using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The pay groups found.
    /// </summary>
    public class PayGroupResponseMessage : ResponseMessage
    {
        public List<PayGroupDS> PayGroupList { get; set; }
    }
}
