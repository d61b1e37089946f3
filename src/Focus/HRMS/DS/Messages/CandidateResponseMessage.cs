namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The candidate service's answer: Message empty when the candidate was saved, otherwise why not.
    /// </summary>
    public class CandidateResponseMessage
    {
        public string Message { get; set; }
    }
}
