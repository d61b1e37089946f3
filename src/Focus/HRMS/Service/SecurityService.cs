using Focus.Common.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.Security.BL;
using Focus.Security.DataStructs;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// Sets up what a company's security and printing start from.
    /// </summary>
    public class SecurityService
    {
        private const string AdministratorProfile = "Administrator";

        /// <summary>
        /// Adds the profile Administrator, which grants every action on every menu, when the company has none of that
        /// name.
        /// </summary>
        public void GenarateDefaultProfiles(int iCompanyId)
        {
            Roles roles = new Roles();
            if (roles.GetProfileNames(iCompanyId).Contains(AdministratorProfile))
                return;
            IdNamePair[] actions = roles.GetMenuValues(iCompanyId).Select(p => new IdNamePair { ID = p.ActionId, Name = p.ActionName }).ToArray();
            string sMessage = roles.SaveProfile(new Profile
            {
                ProfileName = AdministratorProfile,
                MenuPermission = roles.LoadMenuItemDetails(iCompanyId).Select(p => new MenuPermission { MenuId = p.MenuId, ActionData = actions }).ToArray(),
            }, iCompanyId);
            if (sMessage != string.Empty)
                throw new System.InvalidOperationException(sMessage);
        }

        /// <summary>
        /// Makes the first print layout of each module that has none in the base language its standard layout.
        /// </summary>
        public void GenaratePrintLayoutTemplate()
        {
            CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"insert into cPay_StandardPrintLayouts (iModuleId, iLanguageId, iTemplateId)
                select l.iModuleId, 0, min(l.iTemplateId) from cPay_PrintLayouts l
                where not exists (select 1 from cPay_StandardPrintLayouts s where s.iModuleId = l.iModuleId and s.iLanguageId = 0)
                group by l.iModuleId");
        }
    }
}
