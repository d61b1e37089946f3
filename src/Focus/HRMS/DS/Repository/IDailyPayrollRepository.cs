using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The daily payroll made from the timesheets (tPay_DailyPayroll and its details).
    /// </summary>
    public interface IDailyPayrollRepository
    {
        /// <summary>
        /// The attendance of each employee of the codes from iFromDate through iToDate (int dates), in the order of
        /// their codes; employees without daily payroll in the range count nothing.
        /// </summary>
        List<AttendanceCount> GetAttendanceCount(int iFromDate, int iToDate, List<string> empCodes);
    }
}
