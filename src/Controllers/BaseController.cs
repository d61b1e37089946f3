using System.Web.Http;

namespace HrmsApi.Controllers
{
    /// <summary>
    /// Base of the site's API controllers.
    /// </summary>
    public class BaseController : ApiController
    {
    }
}
