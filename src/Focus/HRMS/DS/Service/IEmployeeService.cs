using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The employees.
    /// </summary>
    public interface IEmployeeService
    {
        /// <summary>
        /// The employees whose name holds sName (ignoring case; any name when it is empty), only iMasterId when it is
        /// above 0; on failure none, and sError holds the error.
        /// </summary>
        IEnumerable<EmployeeDS> LoadEmployee(string sName, int iMasterId, ref string sError);
    }
}
