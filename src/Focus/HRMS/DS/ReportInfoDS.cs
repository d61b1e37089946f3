using Focus.Common.DataStructs;
using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// The column layout of a report: each column's caption and data type, and its field name and filter source
    /// under the same id.
    /// </summary>
    public class ReportInfoDS
    {
        public ReportInfoDS()
        {
            lstColumns = new List<IdNamePair>();
            lstColumnsNames = new List<IdNamePair>();
        }

        public string sHeader { get; set; }

        public List<IdNamePair> lstColumns { get; set; }

        public List<IdNamePair> lstColumnsNames { get; set; }
    }
}
