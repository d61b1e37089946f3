/*
 * Answers leave-template requests from the shared TemplateRepository. One call lists the default
 * leave templates by id only; the other wraps the details of one component revision in a single
 * LeaveDS. Both always acknowledge success.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class LeavesPreferenceService : ILeavesPreferenceService
    {
        /// <summary>
        /// One repository per service instance, shared by both methods.
        /// </summary>
        private readonly TemplateRepository templates = new TemplateRepository();

        /// <summary>
        /// The default leave templates.
        /// </summary>
        public IResponseMessage GetDefaultTemplateList(LeavesPreferenceRequestMessage request)
        {
            // The request is not read; only iTemplateID is filled in each LeaveDS.
            return new LeavesPreferenceResponseMessage
            {
                lstData = templates.Templates(ComponentType.Leaves, true).Select(t => new LeaveDS { iTemplateID = Helper.GetIntValue(t["iTemplateId"]) }).ToList(),
                Acknowledge = AcknowledgeType.Success
            };
        }

        /// <summary>
        /// The revision iLeaveDetailsId (0: the latest) of the component ComponentId in the template iTemplateId;
        /// details null when there is none.
        /// </summary>
        public IResponseMessage LoadRevision(LeavesPreferenceRequestMessage request)
        {
            List<Leave_DetailsDS> details = templates.Details(request.iTemplateId, request.ComponentId, request.iLeaveDetailsId, 0)
                .Select(r => TemplateRepository.Read<Leave_DetailsDS>(r, "iLeavesDetailsId")).ToList();
            // An empty details list becomes null, so callers test details for null rather than for
            // an empty list; the single LeaveDS is returned even then.
            return new LeavesPreferenceResponseMessage
            {
                lstData = new List<LeaveDS> { new LeaveDS { iTemplateID = request.iTemplateId, details = details.Count > 0 ? details : null } },
                Acknowledge = AcknowledgeType.Success
            };
        }
    }
}
