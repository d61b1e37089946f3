using System.Collections.Generic;

namespace Focus.Web.Focus8.Areas.ESS.Models
{
    /// <summary>
    /// An employee in the organisation chart, with those who report to the employee.
    /// </summary>
    public class EssOrgChartDS
    {
        public int iEmpId { get; set; }

        public string sName { get; set; }

        public string sCode { get; set; }

        /// <summary>
        /// Whether this is the logged-in employee.
        /// </summary>
        public bool bIsLoginEmployee { get; set; }

        public List<EssOrgChartDS> lstSubordinates { get; set; }
    }
}
