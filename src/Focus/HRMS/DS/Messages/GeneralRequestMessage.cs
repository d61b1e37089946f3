namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks the general service for the company's pay settings.
    /// </summary>
    public class GeneralRequestMessage : RequestMessage
    {

    }
}
