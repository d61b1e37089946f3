using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The deduction templates and the revisions of their components.
    /// </summary>
    public class DeductionService
    {
        private readonly TemplateRepository templates = new TemplateRepository();

        /// <summary>
        /// The default deduction templates.
        /// </summary>
        public IResponseMessage GetDefaultTemplate(DeductionRequestMessage request)
        {
            return new DeductionResponseMessage
            {
                deductionDS = templates.Templates(ComponentType.Deduction, true).Select(t => new DeductionDS { iTemplateID = Helper.GetIntValue(t["iTemplateId"]) }).ToList(),
                Acknowledge = AcknowledgeType.Success
            };
        }

        /// <summary>
        /// The latest revision of the component deductionDS.deduction_DetailsDS.iComponentID in the template
        /// deductionDS.iTemplateID; deduction_DetailsDS null when it has none.
        /// </summary>
        public IResponseMessage LoadRevision(DeductionRequestMessage request)
        {
            RowValue row = templates.Details(request.deductionDS.iTemplateID, request.deductionDS.deduction_DetailsDS.iComponentID, 0, 0).FirstOrDefault();
            return new DeductionResponseMessage
            {
                deductionDS = new List<DeductionDS>
                {
                    new DeductionDS
                    {
                        iTemplateID = request.deductionDS.iTemplateID,
                        deduction_DetailsDS = row == null ? null : TemplateRepository.Read<Deduction_DetailsDS>(row, "iDeductionDetailsID")
                    }
                },
                Acknowledge = AcknowledgeType.Success
            };
        }
    }
}
