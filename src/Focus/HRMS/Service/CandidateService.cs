/*
 * Validates and stores recruitment candidates for the session's company, inserting or updating
 * mPay_Candidate and reporting the outcome in the response's Message, where an empty Message means
 * the save went through.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using System;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The recruitment candidates of the session's company (mPay_Candidate).
    /// </summary>
    public class CandidateService : ICandidateService
    {
        /// <summary>
        /// Saves a new candidate (iCandidateId 0) or the candidate of iCandidateId. The name is required, and the job
        /// opening, when given, must exist.
        /// </summary>
        public object Save(CandidateRequestMessage request)
        {
            CandidateResponseMessage response = new CandidateResponseMessage { Message = string.Empty };
            CandidateDS candidate = request.candidateDS;
            try
            {
                string sCompanyCode = Helper.GetCompanyCode;
                // Only the first failing check sets Message: missing candidate or blank name, then
                // a job opening id that is not 0 and not found, then insert for id 0, else update.
                // The update is followed by a select of the same id, so an empty result means no
                // such candidate. Only the name is trimmed.
                if (candidate == null || string.IsNullOrWhiteSpace(candidate.sName))
                    response.Message = "The candidate's name is required";
                else if (candidate.iJobOpeningId != 0 && CommonMethodsRepository.Query(sCompanyCode,
                    "select iJobOpeningId from mPay_JobOpening where iJobOpeningId = @p0", candidate.iJobOpeningId).Count == 0)
                    response.Message = "No job opening " + candidate.iJobOpeningId;
                else if (candidate.iCandidateId == 0)
                    CommonMethodsRepository.Query(sCompanyCode,
                        "insert into mPay_Candidate (sName, sEmail, sMobileNo, iJobOpeningId, iStatus, sResumeId) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                        candidate.sName.Trim(), candidate.sEmail, candidate.sMobileNo, candidate.iJobOpeningId, candidate.iStatus, candidate.sResumeId);
                else if (CommonMethodsRepository.Query(sCompanyCode,
                    @"update mPay_Candidate set sName = @p1, sEmail = @p2, sMobileNo = @p3, iJobOpeningId = @p4, iStatus = @p5, sResumeId = @p6
                    where iCandidateId = @p0; select iCandidateId from mPay_Candidate where iCandidateId = @p0",
                    candidate.iCandidateId, candidate.sName.Trim(), candidate.sEmail, candidate.sMobileNo, candidate.iJobOpeningId, candidate.iStatus, candidate.sResumeId).Count == 0)
                    response.Message = "No candidate " + candidate.iCandidateId;
            }
            catch (Exception ex)
            {
                // Database errors are logged and their text returned in Message instead of being
                // thrown.
                Logger.Error(ex);
                response.Message = ex.Message;
            }
            return response;
        }
    }
}
