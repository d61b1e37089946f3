namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for the message board.
    /// </summary>
    public class MessageBoardRequestMessage : RequestMessage
    {

    }
}
