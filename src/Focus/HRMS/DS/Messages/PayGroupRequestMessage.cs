namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for a pay group.
    /// </summary>
    public class PayGroupRequestMessage : RequestMessage
    {
        public int iPayGroupId { get; set; }
    }
}
