namespace Focus.HRMS.DS
{
    /// <summary>
    /// A revision of a pay group (cPay_PayGroup_Details): what is in force from dDateofRevision on.
    /// </summary>
    public class PayGroup_DetailsDS
    {
        public int iPayGroupId { get; set; }

        public int dDateofRevision { get; set; }

        public int iPayFrequencyId { get; set; }

        public int iPayTagId { get; set; }

        /// <summary>
        /// The daily-input template.
        /// </summary>
        public int iDailyInputID { get; set; }

        /// <summary>
        /// The overtime priority (cPay_Priority_OverTime).
        /// </summary>
        public int iPriorityId { get; set; }
    }
}
