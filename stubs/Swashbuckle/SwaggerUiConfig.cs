// Replaces Swashbuckle.Core's SwaggerUiConfig, which no registry serves here: the UI's assets, each an embedded
// resource served at swagger/ui/{path}; an injected stylesheet is served at swagger/ui/ext/{its resource name}.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Web.Http;

namespace Swashbuckle.Application
{
    public class SwaggerUiConfig
    {
        private static readonly Dictionary<string, string> MediaTypes = new Dictionary<string, string>
        {
            { ".html", "text/html" }, { ".css", "text/css" }, { ".js", "application/javascript" }
        };

        private readonly Dictionary<string, KeyValuePair<Assembly, string>> assets = new Dictionary<string, KeyValuePair<Assembly, string>>();

        public void InjectStylesheet(Assembly resourceAssembly, string resourceName)
        {
            CustomAsset("ext/" + resourceName, resourceAssembly, resourceName);
        }

        public void CustomAsset(string path, Assembly resourceAssembly, string resourceName)
        {
            assets[path] = new KeyValuePair<Assembly, string>(resourceAssembly, resourceName);
        }

        /// <summary>
        /// Only paths registered through CustomAsset or InjectStylesheet are served and anything
        /// else gets 404; Swashbuckle also serves its own built-in UI pages and scripts.
        /// </summary>
        internal HttpResponseMessage Asset(HttpRequestMessage request)
        {
            KeyValuePair<Assembly, string> asset;
            Stream stream = assets.TryGetValue((string)request.GetRouteData().Values["assetPath"] ?? "", out asset)
                ? asset.Key.GetManifestResourceStream(asset.Value) : null;
            if (stream == null)
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            string mediaType;
            var content = new StreamContent(stream);
            content.Headers.ContentType = new MediaTypeHeaderValue(
                MediaTypes.TryGetValue(Path.GetExtension(asset.Value), out mediaType) ? mediaType : "application/octet-stream");
            return new HttpResponseMessage { Content = content };
        }
    }
}
