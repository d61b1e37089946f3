namespace Focus.HRMS.DS
{
    /// <summary>
    /// An overtime priority (cPay_Priority_OverTime).
    /// </summary>
    public class Priority_OverTimeDS
    {
        public int iPriorityId { get; set; }

        /// <summary>
        /// The kind of overtime the priority pays; empty when it pays none.
        /// </summary>
        public string sType { get; set; }
    }
}
