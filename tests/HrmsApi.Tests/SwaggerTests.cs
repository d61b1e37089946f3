/*
 * Checks the Swagger endpoints: the document generated at swagger/docs/v1 and the custom UI page
 * at swagger/ui/index, with the stylesheet it injects. Each request uses a new client with no
 * login.
 */
using System.Net;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class SwaggerTests
    {
        private readonly SiteFixture site;

        public SwaggerTests(SiteFixture site) => this.site = site;

        [Fact]
        public void DocsV1IsTheSwaggerDocumentOfTheApi()
        {
            var json = SiteFixture.Json(site.Client().GetAsync("swagger/docs/v1").Result);
            Assert.Equal("2.0", (string)json["swagger"]);
            Assert.Equal("SwaggerApi", (string)json["info"]["title"]);
            Assert.Equal("v1", (string)json["info"]["version"]);
            var operation = json["paths"]["/VideoCapture"]["get"];
            // The first parameter of GET /VideoCapture is sCompanyCode, read from the query
            // string.
            Assert.Equal("sCompanyCode", (string)operation["parameters"][0]["name"]);
            Assert.Equal("query", (string)operation["parameters"][0]["in"]);
            // The summary of POST /Authorize starts with the method's own documentation text.
            Assert.StartsWith("Logs a user in:", (string)json["paths"]["/Authorize"]["post"]["summary"]);
        }

        [Fact]
        public void UiIndexIsTheCustomPageWithTheInjectedStylesheet()
        {
            var client = site.Client();
            var response = client.GetAsync("swagger/ui/index").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("text/html", response.Content.Headers.ContentType.MediaType);
            // The stylesheet link is relative, so it resolves under swagger/ui/ext/, which the
            // next line fetches.
            Assert.Contains("<link rel=\"stylesheet\" href=\"ext/HrmsApi.CustomContent.theme-material.css\">", response.Content.ReadAsStringAsync().Result);
            Assert.Contains("table {", client.GetStringAsync("swagger/ui/ext/HrmsApi.CustomContent.theme-material.css").Result);
        }
    }
}
