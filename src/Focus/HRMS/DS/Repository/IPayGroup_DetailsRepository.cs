using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The revisions of the pay groups (cPay_PayGroup_Details).
    /// </summary>
    public interface IPayGroup_DetailsRepository
    {
        /// <summary>
        /// The revisions of the pay group oFilter.iPayGroupId, the latest first; on failure none, and sError holds the
        /// error.
        /// </summary>
        IEnumerable<PayGroup_DetailsDS> FindBy(PayGroup_DetailsDS oFilter, out string sError);
    }
}
