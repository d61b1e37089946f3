/*
 * At startup, loads log4net settings from log4net.config and watches that file for changes,
 * registers routes through WebApiConfig, then sets up Swagger.
 */
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using System.IO;

namespace HrmsApi
{
    public class WebApiApplication : System.Web.HttpApplication
    {

        protected void Application_Start()
        {
            log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(Server.MapPath("~/log4net.config")));
            WebApiConfig.Register(RouteTable.Routes, GlobalConfiguration.Configuration);
            SwaggerApi.SwaggerConfig.Register();
        }
    }
}
