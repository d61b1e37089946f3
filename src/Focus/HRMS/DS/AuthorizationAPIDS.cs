using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A module's whole approval flow, as it is saved: its levels in order.
    /// </summary>
    public class AuthorizationAPIDS
    {
        public int iModuleId { get; set; }

        public List<AuthorizationDS> lstAuthorizationDS { get; set; }
    }
}
