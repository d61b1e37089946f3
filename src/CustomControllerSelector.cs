/*
 * Picks a Web API controller from the route's "controller" value and, when the Accept header
 * carries a version parameter, prefers a controller named with "V" and that version appended.
 * SelectController reads the framework's controller map and then asks
 * GetVersionFromAcceptHeaderVersion for a version. If no controller is registered under the
 * versioned name, the plain controller is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;

namespace HrmsApi
{
    /// <summary>
    /// Custom Controller Selector
    /// </summary>
    public class CustomControllerSelector : DefaultHttpControllerSelector
    {
        HttpConfiguration _config;
        public CustomControllerSelector(HttpConfiguration config) : base(config)
        {
            this._config = config;
        }

        /// <summary>
        /// Select Controller
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public override HttpControllerDescriptor SelectController(System.Net.Http.HttpRequestMessage request)
        {
            IDictionary<string, HttpControllerDescriptor> controllers = GetControllerMapping();
            string controllerName = request.GetRouteData().Values["controller"].ToString();
            HttpControllerDescriptor controllerDescriptor;

            // The versioned lookup happens only after the plain name is found, so a request naming
            // an unregistered base controller gets null even if a versioned one exists.
            if (controllers.TryGetValue(controllerName, out controllerDescriptor))
            {
                var version = GetVersionFromAcceptHeaderVersion(request);

                if (!string.IsNullOrEmpty(version))
                {
                    // Example: route value "Employee" with Accept "application/json; version=2"
                    // gives "EmployeeV2".
                    controllerName = controllerName + "V" + version;

                    HttpControllerDescriptor versionedControllerDescriptor;
                    if (controllers.TryGetValue(controllerName, out versionedControllerDescriptor))
                    {
                        return versionedControllerDescriptor;
                    }
                }

                return controllerDescriptor;
            }

            return null;
        }


        /// <summary>
        /// Only the first Accept entry whose type is application/json or text/html is examined. Its
        /// "version" parameter, matched case-insensitively, is returned; if it has none, an empty
        /// string is returned and later entries are never looked at. Entries of other media types
        /// are skipped.
        /// </summary>
        private string GetVersionFromAcceptHeaderVersion(System.Net.Http.HttpRequestMessage request)
        {
            foreach (var mediaType in request.Headers.Accept)
            {
                if (mediaType.MediaType == "application/json" ||
                    mediaType.MediaType == "text/html")
                {
                    var versionHeader = mediaType.Parameters.Where(v => v.Name.Equals("version", StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                    if (versionHeader != null)
                    {
                        return versionHeader.Value;
                    }
                    else
                        return string.Empty;
                }
            }

            return String.Empty;
        }
    }
}
