namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The layout service's answer: the outcome and its message.
    /// </summary>
    public class LayoutResponseMessage : IResponseMessage
    {
        public AcknowledgeType Acknowledge { get; set; }

        public string Message { get; set; }
    }
}
