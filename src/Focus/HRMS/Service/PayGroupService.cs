using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The pay groups.
    /// </summary>
    public class PayGroupService
    {
        /// <summary>
        /// The pay group request.iPayGroupId with its revisions, the latest first; none when it has no revision.
        /// </summary>
        public IResponseMessage FindBy(PayGroupRequestMessage request)
        {
            string sError;
            List<PayGroup_DetailsDS> revisions = new PayGroup_DetailsRepository().FindBy(new PayGroup_DetailsDS { iPayGroupId = request.iPayGroupId }, out sError).ToList();
            return new PayGroupResponseMessage
            {
                PayGroupList = revisions.Count == 0 ? new List<PayGroupDS>() : new List<PayGroupDS> { new PayGroupDS { iPayGroupId = request.iPayGroupId, payGroupDetailsList = revisions } },
                Message = sError,
                Acknowledge = string.IsNullOrEmpty(sError) ? AcknowledgeType.Success : AcknowledgeType.Failure
            };
        }
    }
}
