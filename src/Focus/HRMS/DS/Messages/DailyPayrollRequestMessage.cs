using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Daily payroll records to roll into monthly payroll.
    /// </summary>
    public class DailyPayrollRequestMessage : RequestMessage
    {
        public List<DailyPayrollDS> dailypayrollDSList { get; set; }
    }
}
