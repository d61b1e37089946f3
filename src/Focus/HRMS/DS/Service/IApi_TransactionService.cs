using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// Transactions posted by the mobile app.
    /// </summary>
    public interface IApi_TransactionService
    {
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
    }
}
