namespace Focus.HRMS.DS
{
    /// <summary>
    /// An option of a message-board poll (tPay_MessageBoardPollOptions).
    /// </summary>
    public class PollOptionsDS
    {
        public int iOptionId { get; set; }

        public int iMessageId { get; set; }

        public string sOption { get; set; }
    }
}
