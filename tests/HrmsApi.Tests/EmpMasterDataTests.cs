/*
 * Tests the EmpMasterData endpoint. It answers the employee information layout as two lists paired
 * by ID: lstColumns holds captions with the control kind in ExtraInfo, and lstColumnsNames holds
 * field names with the filter SQL in ExtraInfo and the master type in Tag. Column seeds a column
 * with an optional language-0 caption, and Find pulls a column and its partner out of the answer.
 * Report 30 gives the same layout and can be narrowed with lstLayoutFields; another report id
 * gives no columns.
 */
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class EmpMasterDataTests
    {
        private readonly SiteFixture site;

        public EmpMasterDataTests(SiteFixture site) => this.site = site;

        /// <summary>
        /// Logs in as ERP user 8002 with login "layout8002" in company 010.
        /// </summary>
        private HttpClient LoggedIn() => site.ErpClient("010", 8002, "layout8002", "pw", 1);

        /// <summary>
        /// When caption is null no language row is written, so the layout shows the field name in
        /// its place, as the first test checks for sBadge8202.
        /// </summary>
        private void Column(int id, string field, int dataType, string filterSource, int? masterType, bool hidden, string caption)
        {
            site.Sql("010", "insert into cPay_EmployeeInfoColumns (iColumnId, sFieldName, iDataTypeId, sFilterSource, iMasterTypeId, bHidden) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                id, field, dataType, filterSource, masterType, hidden);
            if (caption != null)
                site.Sql("010", "insert into cPay_EmployeeInfoColumnsLanguage (iColumnId, iLanguageId, sCaption) values (@p0, 0, @p1)", id, caption);
        }

        /// <summary>The column with the given caption and its partner (same ID) among the field names.</summary>
        private static (JToken column, JToken name) Find(JObject layout, string caption)
        {
            // Single throws when the caption is missing or appears more than once, so a duplicate
            // caption fails the test here.
            var column = layout["lstColumns"].Single(c => (string)c["Name"] == caption);
            return (column, layout["lstColumnsNames"].Single(n => (int)n["ID"] == (int)column["ID"]));
        }

        [Fact]
        public void EmpMasterDataIsTheEmployeeInformationLayoutWithEachColumnsFilterSource()
        {
            // Data type 1 with a filter source is expected to come back as a Combo column; data
            // type 0 below comes back as Text.
            Column(8201, "iDepartment8201", 1, "select iMasterId, sName from vmCore_Department", 8005, false, "Department 8201");
            Column(8202, "sBadge8202", 0, null, null, true, null);
            // A component of type 2 is expected in the layout as an earning column.
            site.Sql("010", "insert into cPay_Components (iComponentId, sName, iType) values (8201, 'Basic 8201', 2)");

            var layout = SiteFixture.Json(LoggedIn().GetAsync("EmpMasterData").Result);

            Assert.Equal("EmployeeInformation", (string)layout["sHeader"]);
            var (department, departmentName) = Find(layout, "Department 8201");
            Assert.Equal("Combo", (string)department["ExtraInfo"]);
            Assert.Equal("iDepartment8201", (string)departmentName["Name"]);
            Assert.Equal("select iMasterId, sName from vmCore_Department", (string)departmentName["ExtraInfo"]);
            Assert.Equal(8005, (int)departmentName["Tag"]);
            // A hidden column is listed too, under its field name when it has no caption.
            Assert.Equal("Text", (string)Find(layout, "sBadge8202").column["ExtraInfo"]);
            // An earning's columns have no filter source.
            var (earning, earningName) = Find(layout, "Basic 8201");
            // Earning columns get IDs from 4001 to 4999 and field names of the form
            // fE<number>_Act, not the component's own id.
            Assert.InRange((int)earning["ID"], 4001, 4999);
            Assert.Matches("^fE[0-9]+_Act$", (string)earningName["Name"]);
            Assert.Equal("", (string)earningName["ExtraInfo"]);
        }

        [Fact]
        public void ReportThirtyGivesTheSameLayoutKeepsOnlyTheLayoutFieldsAskedForAndOtherReportsNone()
        {
            Column(8211, "sBlood8211", 0, "", null, false, "Blood Group 8211");
            var client = LoggedIn();

            var all = SiteFixture.Json(client.GetAsync("EmpMasterData").Result);
            var report = SiteFixture.Json(client.GetAsync("EmpMasterData?iPayReportId=30").Result);
            // Report 30 must return the very same field-name list as the layout with no report
            // given.
            Assert.Equal(all["lstColumnsNames"], report["lstColumnsNames"]);
            Assert.Equal(all["lstColumns"].Select(c => (string)c["Name"]), report["lstColumns"].Select(c => (string)c["Name"]));

            // The ID is read from the answer because the endpoint, not the seeded 8211, decides
            // the layout ID of the column.
            int id = (int)Find(report, "Blood Group 8211").column["ID"];
            var some = SiteFixture.Json(client.GetAsync("EmpMasterData?iPayReportId=30&lstLayoutFields=" + id).Result);
            // Narrowed to the one requested field, with a TagName column added after it.
            Assert.Equal(new[] { "Blood Group 8211", "TagName" }, some["lstColumns"].Select(c => (string)c["Name"]));

            // Report 31 answers an empty column list.
            Assert.Empty(SiteFixture.Json(client.GetAsync("EmpMasterData?iPayReportId=31").Result)["lstColumns"]);
        }
    }
}
