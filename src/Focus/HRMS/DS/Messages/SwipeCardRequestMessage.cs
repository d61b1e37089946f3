namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// A swipe card to save.
    /// </summary>
    public class SwipeCardRequestMessage : RequestMessage
    {
        public SwipeCardDS swipecardDS { get; set; }
    }
}
