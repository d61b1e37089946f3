namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The answer of a service; each service answers with its own response message.
    /// </summary>
    public interface IResponseMessage
    {
    }
}
