using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The revisions of a system parameter.
    /// </summary>
    public class SystemParameterRevisions
    {
        public List<PayrollComponentDS> payrollComponentDSList { get; set; }
    }
}
