namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// A service's answer: the outcome and, on failure, its message.
    /// </summary>
    public class ResponseMessage : IResponseMessage
    {
        public AcknowledgeType Acknowledge { get; set; }

        public string Message { get; set; }
    }
}
