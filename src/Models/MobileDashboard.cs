using System.Collections.Generic;

namespace HrmsApi.Models
{
    /// <summary>
    /// The charts of a dashboard, as the mobile app draws them.
    /// </summary>
    public class MobileDashboard
    {
        public List<MDashBoard> DashletInfolist { get; set; }
    }
}
