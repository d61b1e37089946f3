using System.Collections.Generic;

namespace Focus.DashBoard.DataStructs
{
    /// <summary>
    /// A point of a dashlet: the x value and the value of each series.
    /// </summary>
    public class DashletData
    {
        public string xAxis { get; set; }

        public IList<string> yAxis { get; set; }
    }
}
