namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The employee master.
    /// </summary>
    public interface IEmployeeRepository
    {
        /// <summary>
        /// The employee's last working day in the latest revision; 0 when none is set.
        /// </summary>
        long LastWorkingDate(int iEmpId);
    }
}
