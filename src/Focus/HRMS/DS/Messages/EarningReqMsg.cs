namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for earning templates, or for a component of one.
    /// </summary>
    public class EarningReqMsg : RequestMessage
    {
        public EarningDS earningDS { get; set; }
    }
}
