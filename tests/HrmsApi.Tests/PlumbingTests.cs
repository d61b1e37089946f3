/*
 * Checks the site's plumbing outside the models: POST /Log writes the posted text as an error
 * line, GET ExcaptionLogAPI writes it as info, and an unknown route answers 404. Each text carries
 * a new GUID, so the check matches only this run's line in the growing log file.
 */
using System;
using System.Net;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class PlumbingTests
    {
        private readonly SiteFixture site;

        public PlumbingTests(SiteFixture site) => this.site = site;

        [Fact]
        public void LogWritesThePostedTextAsAnError()
        {
            string text = "posted " + Guid.NewGuid();
            var response = site.Client().PostAsync("Log?log=" + Uri.EscapeDataString(text), null).Result;
            Assert.True(response.IsSuccessStatusCode);
            Assert.Contains("ERROR Focus.HRMS.DS.Common.Logger - " + text, site.LogText());
        }

        [Fact]
        public void ExceptionLogAnswersSuccessAndLogsTheTextAsInfo()
        {
            string text = "reported " + Guid.NewGuid();
            var json = SiteFixture.Json(site.Client().GetAsync("ExcaptionLogAPI?ExceptionLogMsg=" + Uri.EscapeDataString(text)).Result);
            Assert.Equal(1, (int)json["status"]);
            // INFO is followed by two spaces, so the level is as wide as ERROR.
            Assert.Contains("INFO  Focus.HRMS.DS.Common.Logger - " + text, site.LogText());
        }

        [Fact]
        public void UnknownControllerAnswers404()
        {
            Assert.Equal(HttpStatusCode.NotFound, site.Client().GetAsync("NoSuchThing").Result.StatusCode);
        }
    }
}
