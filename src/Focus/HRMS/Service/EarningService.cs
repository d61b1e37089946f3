using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The earning templates and the revisions of their components.
    /// </summary>
    public class EarningService
    {
        private readonly TemplateRepository templates = new TemplateRepository();

        /// <summary>
        /// The default earning templates.
        /// </summary>
        public IResponseMessage GetDefaultTemplate(EarningReqMsg request)
        {
            return new EarningResMsg
            {
                earningDS = templates.Templates(ComponentType.Earning, true).Select(t => new EarningDS { iTemplateID = Helper.GetIntValue(t["iTemplateId"]) }).ToList(),
                Acknowledge = AcknowledgeType.Success
            };
        }

        /// <summary>
        /// The latest revision of the component earningDS.earning_DetailsDS.iComponentId in the template
        /// earningDS.iTemplateID; earning_DetailsDS null when it has none.
        /// </summary>
        public IResponseMessage LoadRevision(EarningReqMsg request)
        {
            RowValue row = templates.Details(request.earningDS.iTemplateID, request.earningDS.earning_DetailsDS.iComponentId, 0, 0).FirstOrDefault();
            return new EarningResMsg
            {
                earningDS = new List<EarningDS>
                {
                    new EarningDS
                    {
                        iTemplateID = request.earningDS.iTemplateID,
                        earning_DetailsDS = row == null ? null : TemplateRepository.Read<Earning_DetailsDS>(row, "iEarningDetailsID")
                    }
                },
                Acknowledge = AcknowledgeType.Success
            };
        }
    }
}
