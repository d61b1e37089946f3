/*
 * Request body: comma-separated employee and component lists plus a long date.
 */
using System.Web;

namespace HrmsApi.Models
{
    public class EmpNetParams
    {
        public string csvEmp { get; set; }
        public string csvComponents { get; set; }
        public  long iDate { get; set; }
    }
}
