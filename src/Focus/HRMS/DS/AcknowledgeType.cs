namespace Focus.HRMS.DS
{
    /// <summary>
    /// The outcome a service reports in its response message.
    /// </summary>
    public enum AcknowledgeType
    {
        Failure = 0,
        Success = 1,
    }
}
