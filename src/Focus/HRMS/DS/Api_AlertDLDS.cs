namespace Focus.HRMS.DS
{
    /// <summary>
    /// An item of the message board.
    /// </summary>
    public class Api_AlertDLDS
    {
        public int iMessageId { get; set; }

        public string sSubject { get; set; }

        public string sMessage { get; set; }

        /// <summary>
        /// The first day the item is shown (an integer date).
        /// </summary>
        public int iFromDate { get; set; }
    }
}
