using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// The list layouts of the screens that roles may see.
    /// </summary>
    public class LayoutSecurityDS
    {
        public LayoutSecurityDS()
        {
            securityList = new List<SecurityList>();
        }

        public List<SecurityList> securityList { get; set; }
    }
}
