/*
 * Request body holding a single company code string.
 */
using System.Web;

namespace HrmsApi.Models
{
    public class Company
    {
        public string Code { get; set; }
    }
}
