using System.Web.Http;

namespace HrmsApi.Controllers
{
    /// <summary>
    /// Base of the site's API controllers.
    /// </summary>
    public class BaseController : ApiController
    {
        /// <summary>
        /// The fields that the masters of each master type of the company have in common, by master type.
        /// </summary>
        [NonAction]
        public System.Collections.Generic.List<Focus.HRMS.DS.CommonMasterFieldDS> GetCommonMasterFields(string sCompCode)
        {
            return Focus.HRMS.DS.CommonMasterFieldDS.GetCommonMasterFields(sCompCode);
        }
    }
}
