using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The leave templates found.
    /// </summary>
    public class LeavesPreferenceResponseMessage : ResponseMessage
    {
        public List<LeaveDS> lstData { get; set; }
    }
}
