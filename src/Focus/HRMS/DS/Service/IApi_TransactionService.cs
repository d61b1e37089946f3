using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    public interface IApi_TransactionService
    {
        /// <summary>
        /// Stores a punch of the employee whose code the card holds, at the integer date-time dDateTime with the time
        /// tTime (an integer date-time on 1899-12-30), in the swipe data that the timesheets read; 0 when no employee
        /// has that code.
        /// </summary>
        int SetAttendanceUpload(string sCardCode, long dDateTime, long tTime);

        /// <summary>
        /// Records a geo-tagged attendance punch of the employee and returns its id.
        /// </summary>
        long SetEmployeeMapPosition(int iEmpId, long iDateTime, decimal Latitude, decimal Longitude, int iFlag, int iGeofencId,
            string AdminArea, string SubAdminArea, string SubLocality, string Thoroughfare, string CountryName, string PostalCode,
            int iPunchType, string sRemarks);

        /// <summary>
        /// The screens (modules) of the company.
        /// </summary>
        List<TransactionScreens> GetScreens();

        /// <summary>
        /// The timesheet of the employees (ids, comma-separated) from iFromDate through iToDate: one api_TimeSheetDS
        /// whose lstTimeSheetAvrgs holds each employee's swipes with his weekly offs, public holidays and leaves, and
        /// whose lstActualPunches is empty for the caller to fill.
        /// </summary>
        List<api_TimeSheetDS> GetEmployeeTimeSheet(string csvEmployeeIds, long iFromDate, long iToDate);
    }
}
