using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The module's standard print layout in the session's language, else in the base language, as a
        /// ComponentsResMessage (no layout when the module has none); on failure sError holds the message.
        /// </summary>
        public object GetSlipFormat(int iModuleId, out string sError)
        {
            sError = string.Empty;
            ComponentsResMessage response = new ComponentsResMessage();
            try
            {
                List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    @"select s.iModuleId, s.iLanguageId, s.iTemplateId, l.sName, l.sLayout from cPay_StandardPrintLayouts s
                    inner join cPay_PrintLayouts l on l.iTemplateId = s.iTemplateId
                    where s.iModuleId = @p0 and s.iLanguageId in (@p1, 0) order by case when s.iLanguageId = @p1 then 0 else 1 end",
                    iModuleId, Helper.GetLanguageId);
                if (rows.Count > 0)
                    response.standardPrintLayoutsModel = new StandardPrintLayoutsModel
                    {
                        iModuleId = iModuleId,
                        iLanguageId = Helper.GetIntValue(rows[0]["iLanguageId"]),
                        iTemplateId = Helper.GetIntValue(rows[0]["iTemplateId"]),
                        sName = Helper.GetStringValue(rows[0]["sName"]),
                        sLayout = Helper.GetStringValue(rows[0]["sLayout"]),
                    };
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
            }
            return response;
        }
    }
}
