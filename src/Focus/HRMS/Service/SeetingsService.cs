/*
 * Returns the payroll settings row and every preference value of the logged-in company in one
 * response.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class SeetingsService : ISeetingsService
    {
        public IResponseMessage FindAll(SeetingsRequestMessage request)
        {
            // Only one settings row is read; when there is none, a default SettingsDS is returned
            // instead of null.
            RowValue settings = CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select top 1 * from cPay_Settings").FirstOrDefault();
            // Preference values are returned unfiltered, one PreferenceValue_DetailsDS per row
            // with its category, field and value; the request is not read.
            return new SeetingsResponseMessage
            {
                settingsDS = settings == null ? new SettingsDS() : new SettingsDS
                {
                    iDailyPayrollEntryType = Helper.GetIntValue(settings["iDailyPayrollEntryType"]),
                    bIsMultiSwipe = Helper.GetIntValue(settings["bIsMultiSwipe"]),
                    bAllowFILO = Helper.GetIntValue(settings["bAllowFILO"])
                },
                preferenceValue_DetailsDSList = CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select iCategoryId, iFieldId, iValue from cPay_PreferenceValue_Details")
                    .Select(r => new PreferenceValue_DetailsDS
                    {
                        iCategoryId = Helper.GetIntValue(r["iCategoryId"]),
                        iFieldId = Helper.GetIntValue(r["iFieldId"]),
                        iValue = Helper.GetIntValue(r["iValue"])
                    }).ToList(),
                Acknowledge = AcknowledgeType.Success
            };
        }
    }
}
