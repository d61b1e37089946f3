using System.Web.Mvc;

namespace Focus8W.Controllers
{
    /// <summary>
    /// Base of the web application's MVC controllers; the models build their JSON results with it.
    /// </summary>
    public class BaseController : Controller
    {
        public new JsonResult Json(object data, JsonRequestBehavior behavior)
        {
            return base.Json(data, behavior);
        }
    }
}
