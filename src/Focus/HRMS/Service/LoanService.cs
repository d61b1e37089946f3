using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The loan templates and the revisions of their components.
    /// </summary>
    public class LoanService
    {
        private readonly TemplateRepository templates = new TemplateRepository();

        /// <summary>
        /// The default loan templates.
        /// </summary>
        public IResponseMessage GetDefaultTemplate(LoanRequestMessage request)
        {
            return new LoanResponseMessage
            {
                loanDSList = templates.Templates(ComponentType.Loan, true).Select(t => new LoanDS { iTemplateID = Helper.GetIntValue(t["iTemplateId"]) }).ToList(),
                Acknowledge = AcknowledgeType.Success
            };
        }

        /// <summary>
        /// The revision iLoanDetailsId (0: the latest) of the component iComponentId in the template iTemplateId.
        /// </summary>
        public IResponseMessage LoadRevision(LoanRequestMessage request)
        {
            return new LoanResponseMessage
            {
                loanDSList = new List<LoanDS>
                {
                    new LoanDS
                    {
                        iTemplateID = request.iTemplateId,
                        loan_DetailsDSList = templates.Details(request.iTemplateId, request.iComponentId, request.iLoanDetailsId, 0)
                            .Select(r => TemplateRepository.Read<Loan_DetailsDS>(r, "iLoanDetailsId")).ToList()
                    }
                },
                Acknowledge = AcknowledgeType.Success
            };
        }
    }
}
