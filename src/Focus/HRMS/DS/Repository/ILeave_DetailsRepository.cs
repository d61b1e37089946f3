using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The leave groups of the leave templates.
    /// </summary>
    public interface ILeave_DetailsRepository
    {
        /// <summary>
        /// The leave groups of the leave component iLeaveType (0: of every component) in the leave template of the
        /// employee's pay group, as in force at dDate, with the days the employee has used of each component; read
        /// in the database of sCompanyCode (null: the logged-in company).
        /// </summary>
        List<LeaveGroup_DetailsDs> FindBy_LeaveGrouping(string sCompanyCode, int iEmpId, int iLeaveType, long dDate);
    }
}
