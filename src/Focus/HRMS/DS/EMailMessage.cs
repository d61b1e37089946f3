namespace Focus.HRMS.DS
{
    /// <summary>
    /// A mail to send about a record.
    /// </summary>
    public class EMailMessage
    {
        public string To { get; set; }

        public int iRecordId { get; set; }
    }
}
