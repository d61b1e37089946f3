using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The overtime priorities (cPay_Priority_OverTime).
    /// </summary>
    public interface IPriority_OverTimeRepository
    {
        /// <summary>
        /// The rows of the priority oFilter.iPriorityId in their order; on failure none, and sError holds the error.
        /// </summary>
        IEnumerable<Priority_OverTimeDS> FindBy(Priority_OverTimeDS oFilter, out string sError);
    }
}
