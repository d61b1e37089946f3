namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks the settings service for the company's settings.
    /// </summary>
    public class SeetingsRequestMessage : RequestMessage
    {

    }
}
