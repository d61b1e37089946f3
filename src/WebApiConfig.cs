/*
 * Sets up request routing and JSON output for the API at start-up. Register must be called once
 * with the application's route table and Web API configuration. It registers MVC areas and maps a
 * single "{controller}/{id}" route with an optional id, served by MyHttpControllerRouteHandler. It
 * then swaps in CustomControllerSelector to choose controllers and makes JSON responses indented.
 */
using Newtonsoft.Json;
using System;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using System.Web.Mvc;
using System.Web.Routing;

namespace HrmsApi
{
    /// <summary>
    /// HTTP Controller Handler
    /// </summary>
    public static class WebApiConfig
    {
        /// <summary>
        /// Register Http Route
        /// </summary>
        /// <param name="routes"></param>
        /// <param name="config"></param>
        public static void Register(RouteCollection routes, HttpConfiguration config)
        {
            // Areas are registered first, so their routes come before the API route in the table
            // and are matched ahead of it.
            AreaRegistration.RegisterAllAreas();

            // Routes take paths that name a folder of the site too: the site runs from its source folder, where the
            // folder VelmeTra (the code of VelmeTraController's handlers) would otherwise hide POST /VelmeTra.
            routes.RouteExistingFiles = true;

            // Create route
            System.Web.Http.RouteCollectionExtensions.MapHttpRoute(routes,
                                                    "DefaultApi",
                                                    "{controller}/{id}",
                                                    new { id = RouteParameter.Optional }
                                                    ).RouteHandler = new MyHttpControllerRouteHandler();

            //This is used to initialize our custom  Controller Selector
            config.Services.Replace(typeof(IHttpControllerSelector), new CustomControllerSelector(config));

            // Assigning a new settings object replaces the formatter's existing settings, so
            // indentation is the only option set here and every other serializer option takes its
            // Json.NET default.
            config.Formatters.JsonFormatter.SerializerSettings = new JsonSerializerSettings
            {
                Formatting = Newtonsoft.Json.Formatting.Indented
            };
        }
    }
}
