using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The print layouts of the modules' documents.
    /// </summary>
    public class TemplatesService
    {
        /// <summary>
        /// Makes the print layout iTemplateId, which must be one of the module's, the module's standard layout in the
        /// language.
        /// </summary>
        public void GenarateStandardPrintLayout(int iTemplateId, int iModuleId, int iLanguageId)
        {
            if (CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iTemplateId from cPay_PrintLayouts where iTemplateId = @p0 and iModuleId = @p1",
                iTemplateId, iModuleId).Count == 0)
                throw new ArgumentException("Module " + iModuleId + " has no print layout " + iTemplateId);
            CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"delete from cPay_StandardPrintLayouts where iModuleId = @p1 and iLanguageId = @p2;
                insert into cPay_StandardPrintLayouts (iModuleId, iLanguageId, iTemplateId) values (@p1, @p2, @p0)",
                iTemplateId, iModuleId, iLanguageId);
        }
    }
}
