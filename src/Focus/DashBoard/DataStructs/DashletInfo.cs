using System.Collections;
using System.Collections.Generic;

namespace Focus.DashBoard.DataStructs
{
    /// <summary>
    /// A dashlet's chart: its type, the names of its series and its points.
    /// </summary>
    public class DashletInfo
    {
        public int DashletType { get; set; }

        public IList yAxisSeriesName { get; set; }

        public List<DashletData> lstDashletData { get; set; }
    }
}
