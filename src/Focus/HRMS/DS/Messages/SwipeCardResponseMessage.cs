namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The answer to a swipe-card save: Acknowledge Success when it was saved.
    /// </summary>
    public class SwipeCardResponseMessage : ResponseMessage
    {
    }
}
