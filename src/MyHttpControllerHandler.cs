/*
 * Web API handler marked with IRequiresSessionState, so ASP.NET loads session state for the
 * requests it serves. In every other respect it behaves as HttpControllerHandler.
 */
using System.Web.Http;
using System.Web.Http.WebHost;
using System.Web.Routing;
using System.Web.SessionState;

namespace HrmsApi
{
    public class MyHttpControllerHandler
        : HttpControllerHandler, IRequiresSessionState
    {
        public MyHttpControllerHandler(RouteData routeData)
            : base(routeData)
        { }
    }
}
