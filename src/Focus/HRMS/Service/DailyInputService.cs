using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.Repository;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The daily-input templates and the revisions of their components.
    /// </summary>
    public class DailyInputService
    {
        private readonly TemplateRepository templates = new TemplateRepository();

        /// <summary>
        /// The daily-input templates (only request.dailyInputDS.iTemplateID when it is given and above 0), each with
        /// its components as revised on or before request.dDate (0: the latest), and all those components together.
        /// </summary>
        public IResponseMessage FindAll(DailyInputReqMsg request)
        {
            int iTemplateId = request.dailyInputDS == null ? 0 : request.dailyInputDS.iTemplateID;
            DailyInputResMsg response = new DailyInputResMsg { Acknowledge = AcknowledgeType.Success };
            response.lstDailyInputDS = templates.Templates(ComponentType.DailyInput, false)
                .Where(t => iTemplateId <= 0 || Helper.GetIntValue(t["iTemplateId"]) == iTemplateId)
                .Select(t => new DailyInputDS
                {
                    iTemplateID = Helper.GetIntValue(t["iTemplateId"]),
                    sName = Helper.GetStringValue(t["sName"]),
                    IsDefault = Helper.GetIntValue(t["bDefault"]) == 1,
                    list_dailyInput_DetailsDS = templates.Details(Helper.GetIntValue(t["iTemplateId"]), 0, 0, request.dDate)
                        .Select(r => TemplateRepository.Read<DailyInput_DetailsDS>(r, "iDailyInputDetailsID")).ToList()
                }).ToList();
            response.lstDailyInput_DetailsDS = response.lstDailyInputDS.SelectMany(t => t.list_dailyInput_DetailsDS).ToList();
            return response;
        }
    }
}
