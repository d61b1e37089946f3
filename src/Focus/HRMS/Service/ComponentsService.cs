using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using System;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The modules and components of the session's company.
    /// </summary>
    public class ComponentsService
    {
        /// <summary>
        /// The modules whose forms take custom fields (cPay_Modules.bFormCustomizable), as a ComponentsResponseMessage.
        /// </summary>
        public IResponseMessage GetFormCustomizableModule(ref string sErrorMessage)
        {
            ComponentsResponseMessage response = new ComponentsResponseMessage();
            try
            {
                response.lstModules = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    "select iModuleId, sModuleName from cPay_Modules where bFormCustomizable = 1 order by sModuleName")
                    .Select(r => new IdValuePair<string> { ID = Helper.GetIntValue(r["iModuleId"]), Value = r["sModuleName"] as string }).ToList();
                response.Acknowledge = AcknowledgeType.Success;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                sErrorMessage = response.Message = ex.Message;
                response.Acknowledge = AcknowledgeType.Failure;
            }
            return response;
        }
    }
}
