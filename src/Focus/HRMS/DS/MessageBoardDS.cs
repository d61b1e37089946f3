namespace Focus.HRMS.DS
{
    /// <summary>
    /// An item of the message board (tPay_MessageBoard).
    /// </summary>
    public class MessageBoardDS
    {
        public int iMessageId { get; set; }

        public string sSubject { get; set; }

        public string sMessage { get; set; }

        public int iEmpId { get; set; }

        public int iFromDate { get; set; }

        public int iToDate { get; set; }
    }
}
