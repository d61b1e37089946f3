namespace Focus.HRMS.DS
{
    /// <summary>
    /// A punch of an employee: the integer date and the integer date-time.
    /// </summary>
    public class api_ActualPunches
    {
        public int iEmpId { get; set; }

        public long iDate { get; set; }

        public long iTime { get; set; }
    }
}
