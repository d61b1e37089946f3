using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Repository;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The monthly-input templates and the revisions of their components.
    /// </summary>
    public class MonthlyInputService
    {
        private readonly TemplateRepository templates = new TemplateRepository();

        /// <summary>
        /// Every monthly-input template, and the latest revision of each component of each.
        /// </summary>
        public IResponseMessage FindAll(MonthlyInputRequestMessage request)
        {
            MonthlyInputResponseMessage response = new MonthlyInputResponseMessage { Acknowledge = AcknowledgeType.Success };
            response.monthlyInputList = templates.Templates(ComponentType.MonthlyInput, false).Select(t => new MonthlyInputDS
            {
                iTemplateID = Helper.GetIntValue(t["iTemplateId"]),
                sName = Helper.GetStringValue(t["sName"]),
                sDescription = Helper.GetStringValue(t["sDescription"]),
                IsDefault = Helper.GetIntValue(t["bDefault"]) == 1
            }).ToList();
            response.monthlyInputDetailsList = response.monthlyInputList
                .SelectMany(t => templates.Details(t.iTemplateID, 0, 0, 0)).Select(r => TemplateRepository.Read<MonthlyInput_DetailsDS>(r, "iMonthlyInputDetailsId")).ToList();
            return response;
        }

        /// <summary>
        /// The latest revision of the component iComponentId in the template iTemplateId, in
        /// monthlyInputDS.monthlyInput_DetailsDS (null when it has none).
        /// </summary>
        public IResponseMessage LoadRevision(MonthlyInputRequestMessage request)
        {
            RowValue row = templates.Details(request.iTemplateId, request.iComponentId, 0, 0).FirstOrDefault();
            return new MonthlyInputResponseMessage
            {
                monthlyInputDS = new MonthlyInputDS
                {
                    iTemplateID = request.iTemplateId,
                    monthlyInput_DetailsDS = row == null ? null : TemplateRepository.Read<MonthlyInput_DetailsDS>(row, "iMonthlyInputDetailsId")
                },
                Acknowledge = AcknowledgeType.Success
            };
        }
    }
}
