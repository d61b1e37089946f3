namespace Focus.HRMS.DS
{
    /// <summary>
    /// The place of a dashlet on an analytics dashboard: its grid row and column, width and height.
    /// </summary>
    public class AnalyticsDashboardLayoutDS
    {
        public int iDashboardId { get; set; }

        public int iDashletId { get; set; }

        public int iRow { get; set; }

        public int iColumn { get; set; }

        public int iWidth { get; set; }

        public int iHeight { get; set; }
    }
}
