using Focus.HRMS.DS.Repository;
using Focus.Web.Mvc.Session;

namespace Focus.HRMS.Service
{
    public class GeneralService : IGeneralService
    {
        public void LoadPayPref(ref SessionDTO sessionDTO)
        {
            sessionDTO.lstPayPreferences = CommonMethodsRepository.Query(sessionDTO.CompanyCode,
                "select iCategoryId, iFieldId, iValue from cPay_PreferenceValue_Details");
        }
    }
}
