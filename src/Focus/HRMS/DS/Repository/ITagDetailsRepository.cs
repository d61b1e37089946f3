using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The pay tags: the payroll tags (cPay_PayrollTags) and the pay groups' tag sets (cPay_PayTags_Details).
    /// </summary>
    public interface ITagDetailsRepository
    {
        /// <summary>
        /// The tags of the pay group's tag set, in their order; on failure none, and sMessage holds the error.
        /// </summary>
        IEnumerable<TagDetailsDS> TagDetails(int iPayGroupId, ref string sMessage);

        /// <summary>
        /// The payroll tags in their order; on failure none, and sMessage holds the error.
        /// </summary>
        IEnumerable<TagDetailsDS> FinPayrollTags(ref string sMessage);
    }
}
