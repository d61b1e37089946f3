/*
 * Request body for an attendance-count query: an integer date range and a list of employee codes.
 */
using System.Collections.Generic;
using System.Web;

namespace HrmsApi.Models
{
    public class AttendanceParams
    {
        public int iFromDate { get; set; }
        public int iToDate { get; set; }

        public List<string> arrEmpCodes { get; set; }
    }
}
