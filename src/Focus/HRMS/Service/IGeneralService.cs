using Focus.HRMS.DS.Messages;
using Focus.Web.Mvc.Session;

namespace Focus.HRMS.Service
{
    public interface IGeneralService
    {
        /// <summary>
        /// Loads the payroll preferences of the session's company into the session.
        /// </summary>
        void LoadPayPref(ref SessionDTO sessionDTO);

        /// <summary>
        /// The next document number of the document-number field iFieldId of type iTypeId, as text; "1" when the
        /// field has no setting yet.
        /// </summary>
        string GetDocumentNo(int iTypeId, int iFieldId);

        /// <summary>
        /// The company's pay settings (cPay_PaySettings) as name and value pairs, in a GeneralResponseMessage's objReturn.
        /// </summary>
        IResponseMessage GetPaySettings(GeneralRequestMessage request);
    }
}
