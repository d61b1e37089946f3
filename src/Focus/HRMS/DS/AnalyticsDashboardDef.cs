namespace Focus.HRMS.DS
{
    /// <summary>
    /// An analytics dashboard; iDashboardId 0 makes a new one when saved.
    /// </summary>
    public class AnalyticsDashboardDef
    {
        public int iDashboardId { get; set; }

        public string sName { get; set; }
    }
}
