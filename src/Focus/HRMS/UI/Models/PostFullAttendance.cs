namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The days full attendance is posted for.
    /// </summary>
    public class PostFullAttendance
    {
        public long dFromDate { get; set; }

        public long dToDate { get; set; }
    }
}
