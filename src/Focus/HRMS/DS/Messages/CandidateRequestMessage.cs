/*
 * Wraps the candidate sent to the candidate service in one request.
 */
namespace Focus.HRMS.DS.Messages
{
    public class CandidateRequestMessage
    {
        public CandidateDS candidateDS { get; set; }
    }
}
