/*
 * Tests the Help pages, which list each API with a link to its page; an API page shows its route
 * and parameters, and an unknown id answers 404.
 */
using System.Net;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class HelpTests
    {
        private readonly SiteFixture site;

        public HelpTests(SiteFixture site) => this.site = site;

        [Fact]
        public void HelpListsEachApiWithALinkToItsPage()
        {
            string html = site.Client().GetStringAsync("Help").Result;
            // The page id joins the method and the route, with the query parameter names joined by
            // underscores.
            Assert.Contains("<a href=\"/Help/Api/GET-VideoCapture_sCompanyCode\">GET VideoCapture?sCompanyCode={sCompanyCode}</a>", html);
            Assert.Contains("<a href=\"/Help/Api/POST-Authorize\">POST Authorize</a></td><td>Logs a user in:", html);
        }

        [Fact]
        public void HelpApiShowsTheParametersOfTheApiAndAnUnknownIdAnswers404()
        {
            string html = site.Client().GetStringAsync("Help/Api/GET-EmployeeImages_sCompanyCode_sHostName").Result;
            // The & of the route is written HTML-encoded in the heading.
            Assert.Contains("<h1>GET EmployeeImages?sCompanyCode={sCompanyCode}&amp;sHostName={sHostName}</h1>", html);
            Assert.Contains("<td>sHostName</td>", html);
            Assert.Contains("<td>authorizeDS</td><td>The login name, password and company code,", site.Client().GetStringAsync("Help/Api/POST-Authorize").Result);
            // GetAsync is used here because GetStringAsync would throw on the 404.
            Assert.Equal(HttpStatusCode.NotFound, site.Client().GetAsync("Help/Api/GET-NoSuchThing").Result.StatusCode);
        }
    }
}
