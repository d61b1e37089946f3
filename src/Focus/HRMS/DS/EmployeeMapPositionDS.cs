namespace Focus.HRMS.DS
{
    /// <summary>
    /// A geo-tagged attendance punch of an employee (tPay_EmployeeMapPosition); iDateTime is an integer date-time
    /// (FPayDateTime).
    /// </summary>
    public class EmployeeMapPositionDS
    {
        public int iEmpId { get; set; }

        public string sEmpName { get; set; }

        public long iDateTime { get; set; }

        public decimal fLatitude { get; set; }

        public decimal fLongitude { get; set; }

        public int iFlag { get; set; }

        public int iGeofenceId { get; set; }

        public string sAdminArea { get; set; }

        public string sSubAdminArea { get; set; }

        public string sSubLocality { get; set; }

        public string sThoroughfare { get; set; }

        public string sCountryName { get; set; }

        public string sPostalCode { get; set; }

        public int iPunchType { get; set; }

        public string sRemarks { get; set; }
    }
}
