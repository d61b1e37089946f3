namespace Focus.HRMS.DS
{
    /// <summary>
    /// A geofence of the company (cPay_Geofence) seen from a position: the distance from the position to its centre, in
    /// metres, and whether the position lies inside its radius.
    /// </summary>
    public class GeoFencingDS
    {
        public int iGeofenceId { get; set; }

        public string sName { get; set; }

        public decimal fLatitude { get; set; }

        public decimal fLongitude { get; set; }

        public decimal fRadius { get; set; }

        public decimal fDistance { get; set; }

        public bool bIsInside { get; set; }
    }
}
