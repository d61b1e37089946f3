namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The leave component of an application with the employee's balance of it.
    /// </summary>
    public class LeaveApplication_DetailsView
    {
        public int iLeaveType { get; set; }
        public string sLeaveName { get; set; }
        /// <summary>
        /// The days the leave group grants.
        /// </summary>
        public int iTotalLeaves { get; set; }
        /// <summary>
        /// The days already applied for or encashed.
        /// </summary>
        public float fUsed { get; set; }
        /// <summary>
        /// The days that can be taken now: the balance.
        /// </summary>
        public float fUsedNow { get; set; }
    }
}
