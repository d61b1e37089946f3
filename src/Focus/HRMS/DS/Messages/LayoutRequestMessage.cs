namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// A request to the layout service: the layout with its fields.
    /// </summary>
    public class LayoutRequestMessage
    {
        public LayoutDS layoutDS { get; set; }
    }
}
