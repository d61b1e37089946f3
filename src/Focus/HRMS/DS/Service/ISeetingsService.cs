using Focus.HRMS.DS.Messages;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The program settings and payroll preferences of the company.
    /// </summary>
    public interface ISeetingsService
    {
        /// <summary>
        /// The settings (cPay_Settings; all 0 when none are stored) and the preferences, in a SeetingsResponseMessage.
        /// </summary>
        IResponseMessage FindAll(SeetingsRequestMessage request);
    }
}
