using System.Web.Mvc;

namespace Focus.Web.Focus8.Areas.ESS.Controllers
{
    /// <summary>
    /// A controller with no actions, for rendering views outside an MVC request.
    /// </summary>
    public class EmptyController : Controller
    {
    }
}
