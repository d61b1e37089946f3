using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The overtime forms (tPay_OTForm).
    /// </summary>
    public interface IOTFormRepository
    {
        /// <summary>
        /// The compensatory offs the overtime forms grant the employees from dFromDate through dToDate, by employee.
        /// </summary>
        Dictionary<int, List<OTFormDS>> FindCompOffsFromOTForm_New(List<int> lstEmpIds, long dFromDate, long dToDate);
    }
}
