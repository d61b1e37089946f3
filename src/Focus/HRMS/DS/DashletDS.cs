namespace Focus.HRMS.DS
{
    /// <summary>
    /// An analytics dashlet: a chart of the analytics query sQuery (JSON); iDashletId 0 makes a new one when saved.
    /// </summary>
    public class DashletDS
    {
        public int iDashletId { get; set; }

        public string sName { get; set; }

        public string sChartType { get; set; }

        public string sQuery { get; set; }
    }
}
