using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// The leave group of an exported leave component, its components by name.
    /// </summary>
    public class LeaveGroupDetails
    {
        public string sComponent { get; set; }

        public List<LeaveGroup_DetailsDs> LeaveGroupDetailsList { get; set; }
    }
}
