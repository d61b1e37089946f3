namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A leave component an employee can encash, with the balance and the days to encash.
    /// </summary>
    public class LeaveEncash_DetailsView
    {
        public int iLeaveType { get; set; }
        public string sLeaveName { get; set; }
        public float fTotalLeaves { get; set; }
        /// <summary>
        /// The days already applied for or encashed.
        /// </summary>
        public float fUsed { get; set; }
        public float fBalance { get; set; }
        public float fEncash { get; set; }
    }
}
