/*
 * Answers an HTTP POST of an employee with the pay group id that ImportModel looks up from its
 * iEmpId.
 */
using Focus.HRMS.UI.Models;
using HrmsApi.Models;
using System.Web.Http;

namespace HrmsApi.Controllers
{
    public class PayGroupIdUsingEmpIdController : BaseController
    {
        [HttpPost]
        public int PayGroupIdUsingEmpId(Employee emp)
        {
            ImportModel objImp = new ImportModel();
            // Only iEmpId is read from the posted employee.
            return objImp.GetPayGroupIdUsingEmpId(emp.iEmpId);
        }
    }
}
