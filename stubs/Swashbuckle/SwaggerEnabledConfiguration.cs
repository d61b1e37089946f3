// Replaces Swashbuckle.Core's SwaggerEnabledConfiguration, which no registry serves here: the route of the
// UI's assets, swagger/ui/{*assetPath}.
using System;
using System.Web.Http;

namespace Swashbuckle.Application
{
    public class SwaggerEnabledConfiguration
    {
        private readonly HttpConfiguration config;

        public SwaggerEnabledConfiguration(HttpConfiguration config)
        {
            this.config = config;
        }

        public void EnableSwaggerUi(Action<SwaggerUiConfig> configure)
        {
            var ui = new SwaggerUiConfig();
            configure(ui);
            config.Routes.MapHttpRoute("swagger_ui", "swagger/ui/{*assetPath}", null, null, new RequestHandler(ui.Asset));
        }
    }
}
