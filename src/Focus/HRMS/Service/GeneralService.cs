/*
 * Reads company settings: the payroll preferences into the session, the next document number, and
 * the pay settings as name and value pairs.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.Web.Mvc.Session;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class GeneralService : IGeneralService
    {
        public void LoadPayPref(ref SessionDTO sessionDTO)
        {
            // Uses the session's own CompanyCode rather than the logged-in company of the other
            // two methods; each row keeps iCategoryId, iFieldId and iValue.
            sessionDTO.lstPayPreferences = CommonMethodsRepository.Query(sessionDTO.CompanyCode,
                "select iCategoryId, iFieldId, iValue from cPay_PreferenceValue_Details");
        }

        /// <summary>
        /// Reads cPay_DocumentNumber; the saves of the documents move iNextNo on.
        /// </summary>
        public string GetDocumentNo(int iTypeId, int iFieldId)
        {
            // Matches on both iTypeId and iFieldId and reads the first row only.
            var rows = CommonMethodsRepository.Query(DS.Helper.LoginCompanyCode,
                "select iNextNo from cPay_DocumentNumber where iTypeId = @p0 and iFieldId = @p1", iTypeId, iFieldId);
            return rows.Count == 0 ? "1" : DS.Helper.GetIntValue(rows[0]["iNextNo"]).ToString();
        }

        public IResponseMessage GetPaySettings(GeneralRequestMessage request)
        {
            return new GeneralResponseMessage
            {
                objReturn = CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select sName, sValue from cPay_PaySettings order by sName")
                    .Select(r => new ValueNamePair { Name = Helper.GetStringValue(r["sName"]), Value = Helper.GetStringValue(r["sValue"]) }).ToList(),
                Acknowledge = AcknowledgeType.Success
            };
        }
    }
}
