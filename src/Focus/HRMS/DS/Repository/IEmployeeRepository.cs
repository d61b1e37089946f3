namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The employees of the logged-in session's company.
    /// </summary>
    public interface IEmployeeRepository
    {
        /// <summary>
        /// The role assigned to the employee, 0 when there is none.
        /// </summary>
        int GetEmployeeRole(int iEmpId);

        /// <summary>
        /// The first ERP user (by id) who has the role; iDefaultUserId when none has.
        /// </summary>
        int GetUserIdFromRoleId(int iRoleId, int iDefaultUserId);
    }
}
