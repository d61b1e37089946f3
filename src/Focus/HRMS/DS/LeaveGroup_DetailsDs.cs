
namespace Focus.HRMS.DS
{
    /// <summary>
    /// A leave group of an employee's leave template (cPay_Leave_Details) with what the employee has used of it.
    /// </summary>
    public class LeaveGroup_DetailsDs
    {
        /// <summary>
        /// The leave group (iLeaveDetailsId).
        /// </summary>
        public int iGroupId { get; set; }
        public int iComponentId { get; set; }
        public string sComponentName { get; set; }
        /// <summary>
        /// The days the group grants.
        /// </summary>
        public int iTotalLeaves { get; set; }
        public bool bExcludeWeeklyOffs { get; set; }
        public bool bExcludePublicHolidays { get; set; }
        public bool bEncashable { get; set; }
        /// <summary>
        /// The days of the component the employee has applied for or encashed.
        /// </summary>
        public float fUsed { get; set; }

        public float fBalance
        {
            get { return iTotalLeaves - fUsed; }
        }

        public int iSequenceId { get; set; }

        public int iTemplateId { get; set; }

        public int iLeavesDetailsId { get; set; }
    }
}
