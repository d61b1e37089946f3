/*
 * Exposes a POST endpoint that saves an increment, transfer or promotion request through a service
 * resolved by name from Factory. It reduces the service response to a 0 or 1 flag.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using Focus.HRMS.Infrastructure;
using System.Web.Script.Serialization;

namespace HrmsApi.Controllers
{
    public class IncrementTransferPromotionController : BaseController
    {
        [HttpPost]
        public int Set(EmployeeTranPromoIncreamentRequestMessage employeeTranPromoIncreamentRequest)
        {
            IEmployeeTranPromoIncreamentService spEmployeeTranPromoIncreamentService = Factory.GetObject<IEmployeeTranPromoIncreamentService>("EmployeeTranPromoIncreamentService", new object[0]);
            var resData = spEmployeeTranPromoIncreamentService.Save(employeeTranPromoIncreamentRequest) as EmployeeTranPromoIncreamentResponseMessage;
            // Only an exact empty string gives 0; a null message also differs from string.Empty
            // and gives 1. If Save returns some other type, the as cast yields null and this line
            // throws.
            if (resData.message != string.Empty)
            {
                return 1;
            }
            else
            {
                return 0;
            }

        }
    }
}
