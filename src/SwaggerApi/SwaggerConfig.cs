/*
 * Turns on Swagger documentation and its UI for the global Web API configuration under the single
 * version "v1". Descriptions are read from an XML comments file, and the UI is restyled with a
 * stylesheet and index page embedded in this assembly.
 */
using System;
using System.Linq;
using System.Web.Http;
using HrmsApi;
using SwaggerApi;
using Swashbuckle.Application;

namespace SwaggerApi
{
    public class SwaggerConfig
    {
        public static void Register()
        {
            var thisAssembly = typeof(SwaggerConfig).Assembly;

            GlobalConfiguration.Configuration
                .EnableSwagger(c =>
                    {
                        // The Single Api allows you to omit the {ApiVersion}
                        c.SingleApiVersion("v1", "SwaggerApi");
                        c.IncludeXmlComments(GetXmlCommentsPath());
                        // When several actions share a path and HTTP method, only the first
                        // description is documented and the rest are left out of the spec.
                        c.ResolveConflictingActions(apiDescriptions => apiDescriptions.First());
                    }
                )
                .EnableSwaggerUi(c =>
                    {
                        //To Cusomize The API
                        c.InjectStylesheet(thisAssembly, "HrmsApi.CustomContent.theme-material.css");
                        // Swaps in the embedded index page. Both resource names must match the
                        // assembly's manifest resource names exactly.
                        c.CustomAsset("index", thisAssembly, "HrmsApi.CustomContent.index.html");
                    }
                );
        }

        private static string GetXmlCommentsPath()
        {
            // Built by plain concatenation onto the application's base directory, which for an
            // ASP.NET site is its root folder.
            return AppDomain.CurrentDomain.BaseDirectory +  "App_Data/XmlDocument.xml";
        }
    }
}
