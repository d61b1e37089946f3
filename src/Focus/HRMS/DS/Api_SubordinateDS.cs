namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee who reports to another.
    /// </summary>
    public class Api_SubordinateDS
    {
        public int iEmpId { get; set; }

        public string sName { get; set; }

        public string sCode { get; set; }
    }
}
