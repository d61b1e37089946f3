// Replaces the HelpController of the Web API help-page template (Microsoft.AspNet.WebApi.HelpPage), which no
// registry serves here: the list of the site's APIs and the page of each, written as plain HTML without Razor views.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Mvc;

namespace HrmsApi.Areas.HelpPage.Controllers
{
    public class HelpController : Controller
    {
        private static Collection<ApiDescription> Apis => GlobalConfiguration.Configuration.Services.GetApiExplorer().ApiDescriptions;

        public ActionResult Index()
        {
            // The template's Index renders a Razor view that groups the APIs by controller; this
            // stub writes one flat HTML table instead.
            var rows = Apis.Select(api => Row("<a href=\"" + Encode(Url.Action("Api", new { apiId = api.GetFriendlyId() })) + "\">"
                + Encode(api.HttpMethod.Method + " " + api.RelativePath) + "</a>", Encode(api.Documentation)));
            return Page("API Help", Table("API", "Description", rows));
        }

        public ActionResult Api(string apiId)
        {
            var api = Apis.FirstOrDefault(a => string.Equals(a.GetFriendlyId(), apiId, StringComparison.OrdinalIgnoreCase));
            // An unknown apiId gives a 404 here, while the template's Api action shows its Error
            // view.
            if (api == null)
                return HttpNotFound();
            var rows = api.ParameterDescriptions.Select(p => Row(Encode(p.Name), Encode(p.Documentation)));
            return Page(api.HttpMethod.Method + " " + api.RelativePath,
                "<p>" + Encode(api.Documentation) + "</p><h2>Parameters</h2>" + Table("Name", "Description", rows));
        }

        private static string Encode(string text) => HttpUtility.HtmlEncode(text);

        private static string Row(string first, string second) => "<tr><td>" + first + "</td><td>" + second + "</td></tr>";

        private static string Table(string first, string second, IEnumerable<string> rows) =>
            "<table><tr><th>" + first + "</th><th>" + second + "</th></tr>" + string.Concat(rows) + "</table>";

        private ContentResult Page(string title, string body) => Content("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>"
            + Encode(title) + "</title></head><body><h1>" + Encode(title) + "</h1>" + body + "</body></html>", "text/html");
    }
}
