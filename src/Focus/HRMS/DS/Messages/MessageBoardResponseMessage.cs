using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The items of the message board.
    /// </summary>
    public class MessageBoardResponseMessage : ResponseMessage
    {
        public List<MessageBoardDS> lstMessageBoard { get; set; }
    }
}
