/*
 * Matches a position against the company's geofences and reads the positions recorded for
 * employees on a day. GetLoad loads every geofence and measures its haversine distance from the
 * position. It then keeps the best one, preferring a geofence that holds the position over a
 * closer one that does not. GetEmployeeMapPosition turns a comma-separated id list into numbered
 * query parameters.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HrmsApi.Models
{
    /// <summary>
    /// The company's geofences (cPay_Geofence) and the positions that the mobile app records (tPay_EmployeeMapPosition).
    /// </summary>
    public class GeofenceModel
    {
        /// <summary>
        /// Mean Earth radius in metres, so Distance returns metres.
        /// </summary>
        private const double EarthRadius = 6371000;

        /// <summary>
        /// The geofence the position lies in, or else the nearest one; an empty GeoFencingDS when the company has none.
        /// </summary>
        public GeoFencingDS GetLoad(decimal iLatitude, decimal iLongitude)
        {
            // The loop treats iGeofenceId 0 as no geofence chosen yet, so the first row is always
            // taken.
            GeoFencingDS nearest = new GeoFencingDS();
            foreach (RowValue row in CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select iGeofenceId, sName, fLatitude, fLongitude, fRadius from cPay_Geofence"))
            {
                GeoFencingDS geofence = new GeoFencingDS
                {
                    iGeofenceId = Helper.GetIntValue(row["iGeofenceId"]),
                    sName = Helper.GetStringValue(row["sName"]),
                    fLatitude = Helper.GetDecimalValue(row["fLatitude"]),
                    fLongitude = Helper.GetDecimalValue(row["fLongitude"]),
                    fRadius = Helper.GetDecimalValue(row["fRadius"]),
                };
                // The distance is rounded to centimetres before comparing, so positions closer
                // than that tie.
                geofence.fDistance = Math.Round((decimal)Distance(iLatitude, iLongitude, geofence.fLatitude, geofence.fLongitude), 2);
                // A point exactly on the radius counts as inside.
                geofence.bIsInside = geofence.fDistance <= geofence.fRadius;
                // A geofence that holds the point beats one that does not; otherwise the nearer
                // one wins, and on a tie the earlier row stays. For example, A at 50 m with radius
                // 20 loses to B at 800 m with radius 1000.
                if (nearest.iGeofenceId == 0 || (geofence.bIsInside && !nearest.bIsInside)
                    || (geofence.bIsInside == nearest.bIsInside && geofence.fDistance < nearest.fDistance))
                    nearest = geofence;
            }
            return nearest;
        }

        /// <summary>
        /// The positions recorded for the employees on the integer date iOnDate, by employee and time.
        /// </summary>
        public List<EmployeeMapPositionDS> GetEmployeeMapPosition(string csvEmployeeIds, long iOnDate)
        {
            // iDateTime holds the date in its upper 32 bits, so the day iOnDate spans from iOnDate
            // shifted 32 left up to, but excluding, the next day shifted likewise.
            List<object> values = new List<object> { iOnDate << 32, (iOnDate + 1) << 32 };
            List<string> lstIds = new List<string>();
            // Each id becomes its own parameter after the two dates. For example, "7,9" gives @p2
            // and @p3 with values 7 and 9.
            foreach (string sEmpId in Helper.GetStringValue(csvEmployeeIds).Split(','))
            {
                lstIds.Add("@p" + values.Count);
                values.Add(Helper.GetIntValue(sEmpId));
            }
            string sQuery = @"select p.iEmpId, e.sName, p.iDateTime, p.fLatitude, p.fLongitude, p.iFlag, p.iGeofenceId, p.sAdminArea, p.sSubAdminArea,
                p.sSubLocality, p.sThoroughfare, p.sCountryName, p.sPostalCode, p.iPunchType, p.sRemarks
                from tPay_EmployeeMapPosition p left join vPay_Employee e on e.iMasterId = p.iEmpId
                where p.iDateTime >= @p0 and p.iDateTime < @p1 and p.iEmpId in (" + string.Join(",", lstIds) + ") order by p.iEmpId, p.iDateTime";
            // The left join keeps positions whose employee has no vPay_Employee row.
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode, sQuery, values.ToArray()).Select(p => new EmployeeMapPositionDS
            {
                iEmpId = Helper.GetIntValue(p["iEmpId"]),
                sEmpName = Helper.GetStringValue(p["sName"]),
                iDateTime = Helper.GetLongValue(p["iDateTime"]),
                fLatitude = Helper.GetDecimalValue(p["fLatitude"]),
                fLongitude = Helper.GetDecimalValue(p["fLongitude"]),
                iFlag = Helper.GetIntValue(p["iFlag"]),
                iGeofenceId = Helper.GetIntValue(p["iGeofenceId"]),
                sAdminArea = Helper.GetStringValue(p["sAdminArea"]),
                sSubAdminArea = Helper.GetStringValue(p["sSubAdminArea"]),
                sSubLocality = Helper.GetStringValue(p["sSubLocality"]),
                sThoroughfare = Helper.GetStringValue(p["sThoroughfare"]),
                sCountryName = Helper.GetStringValue(p["sCountryName"]),
                sPostalCode = Helper.GetStringValue(p["sPostalCode"]),
                iPunchType = Helper.GetIntValue(p["iPunchType"]),
                sRemarks = Helper.GetStringValue(p["sRemarks"]),
            }).ToList();
        }

        /// <summary>
        /// The great-circle distance in metres between two positions (haversine).
        /// </summary>
        private static double Distance(decimal fLatitude1, decimal fLongitude1, decimal fLatitude2, decimal fLongitude2)
        {
            // Degrees are converted to radians; 0.001 degree of latitude comes out near 111 m.
            double lat1 = (double)fLatitude1 * Math.PI / 180, lat2 = (double)fLatitude2 * Math.PI / 180;
            double dLat = lat2 - lat1, dLng = (double)(fLongitude2 - fLongitude1) * Math.PI / 180;
            // a is the haversine of the central angle between the points.
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin(dLng / 2), 2);
            return 2 * EarthRadius * Math.Asin(Math.Sqrt(a));
        }
    }
}
