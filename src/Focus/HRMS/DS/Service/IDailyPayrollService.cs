using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The pay tags behind the daily payroll inputs.
    /// </summary>
    public interface IDailyPayrollService
    {
        /// <summary>
        /// The pay tags of the pay group's tag set, in their order.
        /// </summary>
        List<TagDetailsDS> PagTagDetails(int iPayGroupId);

        /// <summary>
        /// The employee's value of each pay tag of the pay group at the date, in the tags' order; "0" for a tag
        /// without a value.
        /// </summary>
        List<string> LoadTagDetails(int iEmpId, long dDate, int iPayGroupId, string sCompanyCode = null);
    }
}
