/*
 * Serves geofence data for a coordinate and map positions for a set of employees on a date, both
 * read through GeofenceModel.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using HrmsApi.Models;
using System;

namespace HrmsApi.Controllers
{
    public class GeoFenceController : BaseController
    {
        public ResponseDS Get(decimal iLatitude, decimal iLongitude)
        {
            ResponseDS apiDS = new ResponseDS();
            try
            {
                GeofenceModel geofencemodel = new GeofenceModel();
                // Latitude and longitude go to GetLoad unchanged, and the GeoFencingDS it returns
                // becomes the response records.
                GeoFencingDS geoFencingDS = geofencemodel.GetLoad(iLatitude, iLongitude);
                apiDS.count = 1;
                apiDS.records = geoFencingDS;
                apiDS.status = 1;
            }
            catch (Exception ex)
            {
                apiDS.errors.Add(new ErrorDS { message = ex.Message });
                Logger.Error(ex);
            }
            return apiDS;
        }
        public ResponseDS GetEmployeeMapPosition(string csvEmployeeIds, long iOnDate)
        {
            ResponseDS apiDS = new ResponseDS();
            try
            {
                GeofenceModel geofencemodel = new GeofenceModel();
                // The employee ID string and the numeric date go to the model as given, and count
                // stays 1 whether the list holds several positions or none.
                System.Collections.Generic.List<EmployeeMapPositionDS> lstEmp = geofencemodel.GetEmployeeMapPosition(csvEmployeeIds, iOnDate);
                apiDS.count = 1;
                apiDS.records = lstEmp;
                apiDS.status = 1;
            }
            catch (Exception ex)
            {
                // Failures are both returned in errors and written to the log.
                apiDS.errors.Add(new ErrorDS { message = ex.Message });
                Logger.Error(ex);
            }
            return apiDS;
        }
    }
}
