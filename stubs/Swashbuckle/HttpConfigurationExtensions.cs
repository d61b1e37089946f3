// Replaces Swashbuckle.Core's HttpConfiguration extension, which no registry serves here: the route of the
// Swagger 2.0 document, swagger/docs/{apiVersion}.
using System;
using System.Web.Http;

namespace Swashbuckle.Application
{
    public static class HttpConfigurationExtensions
    {
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration config, Action<SwaggerDocsConfig> configure)
        {
            var docs = new SwaggerDocsConfig();
            configure(docs);
            config.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null,
                new RequestHandler(request => docs.Document(config, request)));
            return new SwaggerEnabledConfiguration(config);
        }
    }
}
