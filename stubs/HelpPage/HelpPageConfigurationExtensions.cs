// Replaces the HttpConfiguration extensions of the Web API help-page template (Microsoft.AspNet.WebApi.HelpPage),
// which no registry serves here: only the two that HelpPageConfig calls.
using System.Net.Http.Headers;
using System.Web.Http;
using System.Web.Http.Description;

namespace HrmsApi.Areas.HelpPage
{
    public static class HelpPageConfigurationExtensions
    {
        /// <summary>Sets the provider from which the ApiExplorer takes the documentation of each API.</summary>
        public static void SetDocumentationProvider(this HttpConfiguration config, IDocumentationProvider documentationProvider)
        {
            config.Services.Replace(typeof(IDocumentationProvider), documentationProvider);
        }

        /// <summary>
        /// Keeps the sample of a media type in the configuration's properties. The help page here shows no samples,
        /// and no formatter of the site writes the one media type given (application/bson), so it is only kept.
        /// </summary>
        public static void SetSampleForMediaType(this HttpConfiguration config, object sample, MediaTypeHeaderValue mediaType)
        {
            config.Properties["HelpPage.Sample " + mediaType.MediaType] = sample;
        }
    }
}
