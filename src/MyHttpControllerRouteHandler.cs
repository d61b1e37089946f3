/*
 * Hands each routed request to MyHttpControllerHandler with that request's route data, so
 * controllers reached through routes that use this handler get session state.
 */
using System.Web;
using System.Web.Http.WebHost;
using System.Web.Routing;

namespace HrmsApi
{
    public class MyHttpControllerRouteHandler
        : HttpControllerRouteHandler
    {
        protected override IHttpHandler GetHttpHandler(
            RequestContext requestContext)
        {
            return new MyHttpControllerHandler(requestContext.RouteData);
        }
    }
}
