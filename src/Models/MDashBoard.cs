using System.Collections.Generic;

namespace HrmsApi.Models
{
    /// <summary>
    /// One chart: its type, the name of its series and its points.
    /// </summary>
    public class MDashBoard
    {
        public int iDashBoardType { get; set; }

        public string sDashBoardName { get; set; }

        public List<xyAxisDictionary> xyAxisDictionary { get; set; }
    }
}
