using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A job opening with its candidates counted: shortlisted (or further), approved (or hired), hired, and the posts
    /// still to fill; Fields the values of the report fields asked for, by field name.
    /// </summary>
    public class JobPosition
    {
        public int iJobOpeningId { get; set; }

        public string sJobopening { get; set; }

        public int iPositionId { get; set; }

        public string sPosition { get; set; }

        public string sLocation { get; set; }

        public int iRequired { get; set; }

        public int iShortlist { get; set; }

        public int iApproved { get; set; }

        public int iHired { get; set; }

        public int iBalance { get; set; }

        public Dictionary<string, object> Fields { get; set; }
    }
}
