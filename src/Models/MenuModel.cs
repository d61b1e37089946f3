using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Linq;

namespace HrmsApi.Models
{
    public class MenuModel
    {
        /// <summary>
        /// The screen type (cPay_Modules.iScreenType) of the menu's module, or of the module when no menu is given;
        /// 0 when there is none.
        /// </summary>
        public object GetScreenType(int iMenuId, int iModuleId)
        {
            string sCompanyCode = Helper.GetCompanyCode;
            if (iMenuId > 0)
                iModuleId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode, "select iModuleId from cPay_Menus where iMenuId = @p0", iMenuId)
                    .Select(r => r["iModuleId"]).FirstOrDefault());
            return Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode, "select iScreenType from cPay_Modules where iModuleId = @p0", iModuleId)
                .Select(r => r["iScreenType"]).FirstOrDefault());
        }
    }
}
