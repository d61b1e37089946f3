namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// What a service is asked; each service takes its own request message, derived from this one.
    /// </summary>
    public class RequestMessage
    {
    }
}
