/*
 * Drives the analytics endpoints over HTTP and checks the database behind them. Each test seeds
 * dashboards, dashlets or layout places with SiteFixture.Sql, calls an endpoint with a client from
 * ErpClient, then checks the JSON status (1 on success, 0 on refusal, with the message under
 * errors) and the rows the call left. Seeded rows are found again by their returned ids or by
 * names unique to the test, and none are removed afterwards, so rows from other tests may sit in
 * the same tables.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    /// <summary>
    /// Joins the xUnit collection "site", whose shared SiteFixture comes in through the
    /// constructor; classes of one collection do not run in parallel with each other.
    /// </summary>
    [Collection("site")]
    public class AnalyticsTests
    {
        private readonly SiteFixture site;

        public AnalyticsTests(SiteFixture site) => this.site = site;

        private HttpClient LoggedIn() => site.ErpClient("010", 8003, "analytics8003", "pw", 1);

        /// <summary>
        /// Returns the new id from scope_identity(), which SQL Server types as a decimal; a direct
        /// (int) cast of that boxed value would throw, so Convert.ToInt32 is used.
        /// </summary>
        private int Dashboard(string name) =>
            Convert.ToInt32(site.Sql("010", "insert into cCore_AnalyticsDashboards (sName) values (@p0); select scope_identity()", name));

        private int Dashlet(string name) =>
            Convert.ToInt32(site.Sql("010", "insert into cCore_AnalyticsDashlets (sName, sChartType, sQuery) values (@p0, 'bar', '{}'); select scope_identity()", name));

        /// <summary>
        /// Places the dashlet at column 0 with width 6 and height 4;
        /// DashboardLayoutGivesThePlacesOfItsDashlets checks that width.
        /// </summary>
        private void Place(int dashboard, int dashlet, int row) =>
            site.Sql("010", "insert into cCore_AnalyticsDashboardLayout (iDashboardId, iDashletId, iRow, iColumn, iWidth, iHeight) values (@p0, @p1, @p2, 0, 6, 4)", dashboard, dashlet, row);

        private long Count(string sql, params object[] args) => Convert.ToInt64(site.Sql("010", sql, args));

        private static JObject Post(HttpClient client, string url, JToken body) =>
            SiteFixture.Json(client.PostAsync(url, new StringContent(body.ToString(), System.Text.Encoding.UTF8, "application/json")).Result);

        [Fact]
        public void AnalyticsListsTheDashboards()
        {
            int id = Dashboard("Headcount 8301");

            var json = SiteFixture.Json(LoggedIn().GetAsync("Analytics").Result);

            Assert.Equal(1, (int)json["status"]);
            // Dashboards seeded by other tests may be listed too, so the row is picked by id;
            // Single fails if that id is missing or repeated.
            Assert.Equal("Headcount 8301", (string)json["records"].Single(d => (int)d["iDashboardId"] == id)["sName"]);
        }

        [Fact]
        public void PostAnalyticsAddsADashboardUpdatesItAndRefusesAnUnknownOne()
        {
            var client = LoggedIn();

            Assert.Equal(1, (int)Post(client, "Analytics", new JObject { ["sName"] = "Attrition 8302" })["status"]);
            int id = Convert.ToInt32(site.Sql("010", "select iDashboardId from cCore_AnalyticsDashboards where sName = 'Attrition 8302'"));

            Assert.Equal(1, (int)Post(client, "Analytics", new JObject { ["iDashboardId"] = id, ["sName"] = "Attrition 8302 by grade" })["status"]);
            Assert.Equal("Attrition 8302 by grade", site.Sql("010", "select sName from cCore_AnalyticsDashboards where iDashboardId = @p0", id));

            // 8999 is taken as an id with no dashboard, so the update is refused with status 0 and
            // the message names that id.
            var unknown = Post(client, "Analytics", new JObject { ["iDashboardId"] = 8999, ["sName"] = "None" });
            Assert.Equal(0, (int)unknown["status"]);
            Assert.Equal("There is no analytics dashboard 8999.", (string)unknown["errors"][0]["message"]);
        }

        [Fact]
        public void DashboardLayoutGivesThePlacesOfItsDashlets()
        {
            int dashboard = Dashboard("Layout 8303"), dashlet = Dashlet("Joiners 8303");
            Place(dashboard, dashlet, 2);

            var json = SiteFixture.Json(LoggedIn().GetAsync("AnalyticsDashboardLayout?iDashboardId=" + dashboard).Result);

            // The dashboard was created in this test with one place, so exactly one record must
            // come back.
            var place = Assert.Single(json["records"]);
            Assert.Equal(dashlet, (int)place["iDashletId"]);
            Assert.Equal(2, (int)place["iRow"]);
            Assert.Equal(6, (int)place["iWidth"]);
        }

        [Fact]
        public void PostDashboardLayoutReplacesTheLayoutAndSavesNothingForAnUnknownDashlet()
        {
            int dashboard = Dashboard("Layout 8304"), first = Dashlet("Leavers 8304"), second = Dashlet("Leave 8304");
            Place(dashboard, first, 0);
            var client = LoggedIn();

            // Posting the array replaces the dashboard's whole layout: the first dashlet's place,
            // absent from the array, must be gone, and the second must be saved with width 3.
            var layout = new JArray(new JObject { ["iDashboardId"] = dashboard, ["iDashletId"] = second, ["iRow"] = 1, ["iColumn"] = 6, ["iWidth"] = 3, ["iHeight"] = 2 });
            Assert.Equal(1, (int)Post(client, "AnalyticsDashboardLayout", layout)["status"]);
            Assert.Equal(0L, Count("select count(*) from cCore_AnalyticsDashboardLayout where iDashboardId = @p0 and iDashletId = @p1", dashboard, first));
            Assert.Equal(3, Convert.ToInt32(site.Sql("010", "select iWidth from cCore_AnalyticsDashboardLayout where iDashboardId = @p0 and iDashletId = @p1", dashboard, second)));

            // A place naming an unknown dashlet is refused, and the count below shows the refused
            // post left the layout from the first post untouched.
            var unknown = new JArray(new JObject { ["iDashboardId"] = dashboard, ["iDashletId"] = 8999 });
            Assert.Equal(0, (int)Post(client, "AnalyticsDashboardLayout", unknown)["status"]);
            Assert.Equal(1L, Count("select count(*) from cCore_AnalyticsDashboardLayout where iDashboardId = @p0", dashboard));
        }

        [Fact]
        public void AnalyticsDashletListsTheDashlets()
        {
            int id = Dashlet("Headcount by department 8305");

            var json = SiteFixture.Json(LoggedIn().GetAsync("AnalyticsDashlet").Result);

            var dashlet = json["records"].Single(d => (int)d["iDashletId"] == id);
            Assert.Equal("Headcount by department 8305", (string)dashlet["sName"]);
            Assert.Equal("bar", (string)dashlet["sChartType"]);
        }

        [Fact]
        public void PostAnalyticsDashletSavesItAndAnswersItsId()
        {
            var client = LoggedIn();
            // The query is stored as a JSON string and must come back from the table character for
            // character.
            string query = new JObject { ["measures"] = new JArray("MuPay_Employee.count") }.ToString();

            var json = Post(client, "AnalyticsDashlet", new JObject { ["sName"] = "Employees 8306", ["sChartType"] = "number", ["sQuery"] = query });

            Assert.Equal(1, (int)json["status"]);
            // On success, records holds the new dashlet's id as a plain number.
            Assert.Equal(query, site.Sql("010", "select sQuery from cCore_AnalyticsDashlets where iDashletId = @p0", (int)json["records"]));

            var unknown = Post(client, "AnalyticsDashlet", new JObject { ["iDashletId"] = 8999, ["sName"] = "None" });
            Assert.Equal(0, (int)unknown["status"]);
            Assert.Equal("There is no analytics dashlet 8999.", (string)unknown["errors"][0]["message"]);
        }

        [Fact]
        public void PostAnalyticsDashletWithItsIdRemovesItFromTheDashboards()
        {
            int dashboard = Dashboard("Layout 8307"), dashlet = Dashlet("Exits 8307");
            Place(dashboard, dashlet, 0);
            var client = LoggedIn();

            // A post with the id in the query string and no body deletes the dashlet and, as the
            // two counts check, its places on every dashboard.
            Assert.Equal(1, (int)SiteFixture.Json(client.PostAsync("AnalyticsDashlet?iDashletId=" + dashlet, null).Result)["status"]);
            Assert.Equal(0L, Count("select count(*) from cCore_AnalyticsDashlets where iDashletId = @p0", dashlet));
            Assert.Equal(0L, Count("select count(*) from cCore_AnalyticsDashboardLayout where iDashletId = @p0", dashlet));

            // The same post again answers status 0, since the dashlet no longer exists.
            Assert.Equal(0, (int)SiteFixture.Json(client.PostAsync("AnalyticsDashlet?iDashletId=" + dashlet, null).Result)["status"]);
        }
    }
}
