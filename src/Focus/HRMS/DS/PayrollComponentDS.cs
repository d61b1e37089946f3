namespace Focus.HRMS.DS
{
    /// <summary>
    /// A revision of a system parameter.
    /// </summary>
    public class PayrollComponentDS
    {
        /// <summary>
        /// The revision's id; later revisions have higher ones.
        /// </summary>
        public int iLatestRevisionId { get; set; }
    }
}
