using Focus.HRMS.DS.Messages;

namespace Focus.HRMS.DS.Service
{
    public interface ICandidateService
    {
        /// <summary>
        /// Saves the candidate of the request; answers a CandidateResponseMessage.
        /// </summary>
        object Save(CandidateRequestMessage request);
    }
}
