/*
 * Holds ScreenData, the shared seeding and HTTP helpers, and TransactionTests, which drives the
 * Transaction endpoint through its many query-string and body forms. Those forms cover reads of
 * layout and static screens, saves, validation, deletes, inner loads, payroll periods, PDF output,
 * preferences and reflective method calls. Each test first calls ScreenData.LoggedIn, which seeds
 * screen 59001 on first use and returns a client for user 9001 of company 010. Tests then insert
 * their own rows with distinct ids and check outcomes by querying the database directly. Dates
 * travel as packed integers built by Date.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    /// <summary>
    /// The expense-claim screen 59001 (header tPay_ExpenseClaim, grid tPay_ExpenseClaimItems), its employee 9001 and a
    /// user 9001 of company 010, put in once for the screen tests.
    /// </summary>
    internal static class ScreenData
    {
        /// <summary>
        /// Static, so once set it holds for the whole test process and every later LoggedIn call,
        /// from any test class, skips the inserts.
        /// </summary>
        private static bool seeded;

        public static HttpClient LoggedIn(SiteFixture site)
        {
            if (!seeded)
            {
                // Order matters: cCore_Fields copies its rows from the vPay_Fields rows inserted
                // just before it, and the layout, groups and page-view fields refer to ids
                // inserted earlier.
                foreach (string sql in new[]
                {
                    "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus) values (9001, 'Tara Nair', 'E9001', 61)",
                    "insert into cPay_PreferenceValue_Details (iCategoryId, iFieldId, iValue) values (59, 7, 3)",
                    "insert into cPay_Modules (iModuleId, sModuleName, iScreenType) values (59001, 'Expense claim', 2)",
                    "insert into vPay_Fields (iFieldId, iTypeId, bTableType, sFieldName, sTableName, iDataTypeId) values (59101, 59001, 0, 'sDocNo', 'tPay_ExpenseClaim', 8), "
                        + "(59102, 59001, 0, 'iEmpId', 'tPay_ExpenseClaim', 10), (59103, 59001, 0, 'sRemarks', 'tPay_ExpenseClaim', 8), "
                        + "(59104, 59001, 1, 'sItem', 'tPay_ExpenseClaimItems', 8), (59105, 59001, 1, 'fAmount', 'tPay_ExpenseClaimItems', 6)",
                    "insert into cCore_Fields (iFieldId, sFieldName, iDataTypeId) select iFieldId, sFieldName, iDataTypeId from vPay_Fields where iTypeId = 59001",
                    "insert into cPay_FieldInfo (iFieldId, iGroupId, sDefaultValue, iDisplayControlType, iFieldOrder) values (59103, 1, 'travel', 1, 3)",
                    "insert into cPay_Layout (iLayoutId, iLayoutType, iModuleId, sLayoutName, bIsDefault) values (59001, 2, 59001, 'Expense claim', 1)",
                    "insert into cPay_PageViewGroups (iGroupId, iLayoutId, sGroupName, sCaption) values (1, 59001, 'General', 'Claim'), (2, 59001, 'Items', 'Items')",
                    "insert into cPay_PageViewField (iLayoutId, iGroupId, iFieldId, sCaption, iRowIndex, iColIndex, iRowSpan, iColSpan) values "
                        + "(59001, 1, 59101, 'Doc no', 1, 1, 1, 1), (59001, 1, 59102, 'Employee', 1, 2, 1, 1), (59001, 1, 59103, 'Remarks', 2, 1, 1, 1), "
                        + "(59001, 2, 59104, 'Item', 1, 1, 1, 1), (59001, 2, 59105, 'Amount', 1, 2, 1, 1)",
                })
                    site.Sql("010", sql);
                // Set only after every insert succeeded; if one throws, the next call runs the
                // whole list again.
                seeded = true;
            }
            // Reached on every call, whether or not seeding ran on this one.
            return site.ErpClient("010", 9001, "tina9", "pw", 4);
        }

        /// <summary>
        /// Sends the body as UTF-8 JSON, empty by default, blocks on the result and hands the
        /// response to SiteFixture.Json for a JObject.
        /// </summary>
        public static JObject Post(HttpClient client, string url, string json = "") =>
            SiteFixture.Json(client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json")).Result);

        /// <summary>
        /// Unlike Post it parses any JSON token, since some answers are arrays, plain strings or
        /// null rather than objects.
        /// </summary>
        public static JToken Get(HttpClient client, string url) =>
            JToken.Parse(client.GetAsync(url).Result.Content.ReadAsStringAsync().Result);

        /// <summary>
        /// The header row always gets employee 9001 and remarks 'trip', and each item one grid row
        /// with amount 10; with no items the claim has no grid rows.
        /// </summary>
        public static void InsertClaim(SiteFixture site, int iTransId, string sDocNo, params string[] items)
        {
            site.Sql("010", "insert into tPay_ExpenseClaim (iTransId, sDocNo, iEmpId, sRemarks) values (@p0, @p1, 9001, 'trip')", iTransId, sDocNo);
            foreach (string item in items)
                site.Sql("010", "insert into tPay_ExpenseClaimItems (iTransId, sItem, fAmount) values (@p0, @p1, 10)", iTransId, item);
        }

        /// <summary>
        /// Converts the scalar the query returns to int, used for counts and also to read back an
        /// iTransId.
        /// </summary>
        public static int Count(SiteFixture site, string sql, params object[] args) => Convert.ToInt32(site.Sql("010", sql, args));
    }

    [Collection("site")]
    public class TransactionTests
    {
        private readonly SiteFixture site;

        public TransactionTests(SiteFixture site) => this.site = site;

        /// <summary>
        /// Packs a date as year&lt;&lt;16 | month&lt;&lt;8 | day; 2024-03-05 gives 2024*65536 +
        /// 3*256 + 5 = 132645637.
        /// </summary>
        private static long Date(int y, int m, int d) => (y << 16) | (m << 8) | d;

        [Fact]
        public void GetReadsOneRecordWithItsGridRowsOrAllRecordsOfALayoutScreen()
        {
            var client = ScreenData.LoggedIn(site);
            ScreenData.InsertClaim(site, 59801, "GR-1", "Taxi", "Hotel");
            ScreenData.InsertClaim(site, 59802, "GR-2");

            // Grid rows come back under the grid table's name, in the order InsertClaim added
            // them.
            var record = ScreenData.Get(client, "Transaction?ModuleType=59001&RecordId=59801")["records"];
            Assert.Equal("GR-1", (string)record["sDocNo"]);
            Assert.Equal(new[] { "Taxi", "Hotel" }, record["tPay_ExpenseClaimItems"].Select(r => (string)r["sItem"]));

            // csvFields limits the columns, so sRemarks is absent and reads as null; iTransId desc
            // puts GR-2 (59802) before GR-1 (59801).
            var all = ScreenData.Get(client, "Transaction?ModuleType=59001&csvFields=iTransId,sDocNo&where=" + Uri.EscapeDataString("sDocNo like 'GR-%'")
                + "&orderBy=" + Uri.EscapeDataString("iTransId desc"))["records"];
            Assert.Equal(new[] { "GR-2", "GR-1" }, all.Select(r => (string)r["sDocNo"]));
            Assert.Null(all[0]["sRemarks"]);
        }

        [Fact]
        public void StaticScreens11And20ReadTheEmployeesAndTheGeoTaggedPunches()
        {
            var client = ScreenData.LoggedIn(site);
            // Module type 11 reads an employee by its master id.
            var employee = ScreenData.Get(client, "Transaction?ModuleType=11&RecordId=9001")["records"];
            Assert.Equal("Tara Nair", (string)employee["sName"]);

            // A request carrying sEmpId, iDateTime and coordinates records a punch; module 20 then
            // reads it back filtered by iEmpId=9001, where %3D is an escaped '='.
            Assert.Equal(1, (int)ScreenData.Get(client, "Transaction?sEmpId=9001&iDateTime=" + Date(2024, 3, 5) + "&Latitude=12.97&Longitude=77.59&CountryName=India")["status"]);
            var punches = ScreenData.Get(client, "Transaction?ModuleType=20&where=iEmpId%3D9001")["records"];
            Assert.Equal("India", (string)Assert.Single(punches)["sCountryName"]);
            Assert.Equal(12.97m, (decimal)punches[0]["fLatitude"]);
        }

        [Fact]
        public void SetSavesANewLayoutScreenRecordThenUpdatesIt()
        {
            var client = ScreenData.LoggedIn(site);
            // Without iTransId this is a new record; each grid row is an array of Name/Value
            // pairs, and the second row omits fAmount.
            var saved = ScreenData.Post(client, "Transaction", @"{""ScreenId"": 59001, ""sDocNo"": ""SV-1"", ""iEmpId"": 9001, ""sRemarks"": ""Conference"",
                ""tPay_ExpenseClaimItems"": [[{""Name"": ""sItem"", ""Value"": ""Taxi""}, {""Name"": ""fAmount"", ""Value"": ""12.5""}], [{""Name"": ""sItem"", ""Value"": ""Hotel""}]]}");
            Assert.Equal(1, (int)saved["status"]);
            // Count reads the new record's iTransId through the scalar query.
            int id = ScreenData.Count(site, "select iTransId from tPay_ExpenseClaim where sDocNo = 'SV-1'");
            Assert.Equal(2, ScreenData.Count(site, "select count(*) from tPay_ExpenseClaimItems where iTransId = @p0", id));

            // Passing iTransId updates: sDocNo is left out yet stays SV-1, and the two earlier
            // grid rows are replaced by the single Train row.
            Assert.Equal(1, (int)ScreenData.Post(client, "Transaction", @"{""ScreenId"": 59001, ""iTransId"": " + id + @", ""sRemarks"": ""Summit"",
                ""tPay_ExpenseClaimItems"": [[{""Name"": ""sItem"", ""Value"": ""Train""}, {""Name"": ""fAmount"", ""Value"": ""30""}]]}")["status"]);
            Assert.Equal("Summit", site.Sql("010", "select sRemarks from tPay_ExpenseClaim where iTransId = @p0", id));
            Assert.Equal("SV-1", site.Sql("010", "select sDocNo from tPay_ExpenseClaim where iTransId = @p0", id));
            Assert.Equal("Train", site.Sql("010", "select sItem from tPay_ExpenseClaimItems where iTransId = @p0", id));
            Assert.Equal(1, ScreenData.Count(site, "select count(*) from tPay_ExpenseClaimItems where iTransId = @p0", id));
        }

        [Fact]
        public void AValueOfTheWrongTypeAnswersTheValidationErrorAndNothingIsSaved()
        {
            var client = ScreenData.LoggedIn(site);
            ScreenData.InsertClaim(site, 59811, "WT-1", "Taxi");

            // 'maybe' is refused for IsValidate before anything is written, so header and grid
            // keep their inserted values.
            var answer = ScreenData.Post(client, "Transaction", @"{""ScreenId"": 59001, ""iTransId"": 59811, ""IsValidate"": ""maybe"", ""sRemarks"": ""changed"",
                ""tPay_ExpenseClaimItems"": [[{""Name"": ""sItem"", ""Value"": ""Bus""}]]}");
            Assert.Equal(0, (int)answer["status"]);
            Assert.Equal("IsValidate", (string)answer["Validations"][0]["Field"]);
            Assert.Equal("trip", site.Sql("010", "select sRemarks from tPay_ExpenseClaim where iTransId = 59811"));
            Assert.Equal("Taxi", site.Sql("010", "select sItem from tPay_ExpenseClaimItems where iTransId = 59811"));

            // A grid given as a string instead of an array of rows is refused, with the grid table
            // named as the field.
            answer = ScreenData.Post(client, "Transaction", @"{""ScreenId"": 59001, ""iTransId"": 59811, ""sRemarks"": ""changed"", ""tPay_ExpenseClaimItems"": ""Bus""}");
            Assert.Equal(0, (int)answer["status"]);
            Assert.Equal("tPay_ExpenseClaimItems", (string)answer["Validations"][0]["Field"]);
            Assert.Equal("trip", site.Sql("010", "select sRemarks from tPay_ExpenseClaim where iTransId = 59811"));

            // For screen 9440, whose rows the count below reads from tPay_FacialRecognition,
            // iEmpId 'abc' is refused with expected type Int32 and no row is saved.
            answer = ScreenData.Post(client, "Transaction", @"{""ScreenId"": 9440, ""sDocNo"": ""WT-2"", ""iEmpId"": ""abc""}");
            Assert.Equal("Int32", (string)answer["Validations"][0]["DataType"]);
            Assert.Equal(0, ScreenData.Count(site, "select count(*) from tPay_FacialRecognition where sDocNo = 'WT-2'"));
        }

        [Fact]
        public void ALayoutFieldValueOfTheWrongTypeIsRefusedAndNothingChanges()
        {
            var client = ScreenData.LoggedIn(site);
            ScreenData.InsertClaim(site, 59813, "WL-1", "Taxi");

            // Both a header value and a grid value are wrong; the message must name both, so
            // checking goes on past the first error, and neither table changes.
            var answer = ScreenData.Post(client, "Transaction", @"{""ScreenId"": 59001, ""iTransId"": 59813, ""iEmpId"": ""abc"", ""sRemarks"": ""changed"",
                ""tPay_ExpenseClaimItems"": [[{""Name"": ""sItem"", ""Value"": ""Bus""}, {""Name"": ""fAmount"", ""Value"": ""lots""}]]}");

            Assert.Equal(0, (int)answer["status"]);
            Assert.Contains("iEmpId", (string)answer["Message"]);
            Assert.Contains("fAmount", (string)answer["Message"]);
            Assert.Equal("trip", site.Sql("010", "select sRemarks from tPay_ExpenseClaim where iTransId = 59813"));
            Assert.Equal("Taxi", site.Sql("010", "select sItem from tPay_ExpenseClaimItems where iTransId = 59813"));
            Assert.Equal(1, ScreenData.Count(site, "select count(*) from tPay_ExpenseClaimItems where iTransId = 59813"));
        }

        [Fact]
        public void AnUpdateOfAMissingLayoutRecordIsRefused()
        {
            var client = ScreenData.LoggedIn(site);

            // 59839 was never inserted, so the update is refused and no grid rows are written
            // under that id.
            var answer = ScreenData.Post(client, "Transaction", @"{""ScreenId"": 59001, ""iTransId"": 59839, ""sRemarks"": ""Ghost"",
                ""tPay_ExpenseClaimItems"": [[{""Name"": ""sItem"", ""Value"": ""Bus""}]]}");

            Assert.Equal(0, (int)answer["status"]);
            Assert.Equal("Record 59839 not found", (string)answer["Message"]);
            Assert.Equal(0, ScreenData.Count(site, "select count(*) from tPay_ExpenseClaimItems where iTransId = 59839"));
        }

        [Fact]
        public void FacialRecognitionRecordSavedWithFilesComesBackWithItsImageBytes()
        {
            var client = ScreenData.LoggedIn(site);
            string store = site.AppSetting("FileStorePath");
            // Snapshot so only files created by this save are deleted afterwards.
            var before = Directory.Exists(store) ? Directory.GetFiles(store).ToHashSet() : new();
            try
            {
                // The base64 file content posted here must come back unchanged, as the bytes
                // checked below.
                Assert.Equal(1, (int)ScreenData.Post(client, "Transaction", @"{""ScreenId"": 9440, ""sDocNo"": ""59"", ""iEmpId"": 9001, ""sRemarks"": ""left"",
                    ""fileUploadDS"": [{""Id"": ""face1"", ""Name"": ""face.jpg"", ""ContentType"": ""image/jpeg"", ""sDataByteArray"": ""AQID+g=="", ""fileMetaData"": {""iType"": 0}}]}")["status"]);

                // Read through site.Client() with the company code rather than the logged-in
                // client.
                var images = SiteFixture.Json(site.Client().GetAsync("EmployeeImages?sCompanyCode=010").Result)["records"];
                var record = Assert.Single(images, r => (int)r["iEmpId"] == 9001 && (string)r["sRemarks"] == "left");
                var file = Assert.Single(record["fileUploadlist"]);
                Assert.Equal(new byte[] { 1, 2, 3, 250 }, Convert.FromBase64String((string)file["DataByteArray"]));
                Assert.Equal("face.jpg", (string)file["Name"]);
            }
            finally
            {
                // Removes the stored files this save created, even when an assert failed.
                foreach (string path in Directory.GetFiles(store).Where(p => !before.Contains(p)))
                    File.Delete(path);
            }
        }

        [Fact]
        public void DeleteRemovesARecordWithItsGridRowsAndDeleteAllSeveral()
        {
            var client = ScreenData.LoggedIn(site);
            ScreenData.InsertClaim(site, 59821, "DL-1", "Taxi");
            ScreenData.InsertClaim(site, 59822, "DL-2", "Taxi");
            ScreenData.InsertClaim(site, 59823, "DL-3");

            // A post with no body but ModuleType and RecordId deletes; a second delete of the same
            // id reports it not found.
            Assert.Equal(1, (int)ScreenData.Post(client, "Transaction?ModuleType=59001&RecordId=59821")["status"]);
            Assert.Equal("Record 59821 not found", (string)ScreenData.Post(client, "Transaction?ModuleType=59001&RecordId=59821")["Message"]);
            // csvRecordIds deletes several at once: 59824 does not exist, yet status stays 1 and
            // the message names it, while 59822 and 59823 are gone.
            var all = ScreenData.Post(client, "Transaction?ModuleType=59001&csvRecordIds=59822,59823,59824");
            Assert.Equal(1, (int)all["status"]);
            Assert.Equal("Record 59824 not found", (string)all["Message"]);
            Assert.Equal(0, ScreenData.Count(site, "select count(*) from tPay_ExpenseClaim where sDocNo like 'DL-%'"));
            // The grid rows of 59821 and 59822 went with their headers.
            Assert.Equal(0, ScreenData.Count(site, "select count(*) from tPay_ExpenseClaimItems where iTransId between 59821 and 59823"));
        }

        [Fact]
        public void InnerLoadGivesTheLayoutDefaultsAndTheEmployeesValues()
        {
            var client = ScreenData.LoggedIn(site);
            // HeaderKeyValuePair carries the screen and employee as escaped JSON; the answer
            // combines the layout default for sRemarks with the employee's code.
            var load = ScreenData.Post(client, "Transaction?HeaderKeyValuePair=" + Uri.EscapeDataString(@"{""ScreenId"": 59001, ""iEmpId"": 9001}"));
            Assert.Equal("travel", (string)load["DataSource"]["sRemarks"]);
            Assert.Equal("E9001", (string)load["DataSource"]["sEmpCode"]);

            // CommonInnerLoad returns the employee's name but not the posted sRemarks.
            var common = ScreenData.Post(client, "CommonInnerLoad", @"{""ScreenId"": 59001, ""iEmpId"": 9001, ""sRemarks"": ""given""}");
            Assert.Equal("Tara Nair", (string)common["records"]["sEmpName"]);
            Assert.Null(common["records"]["sRemarks"]);
        }

        [Fact]
        public void PaySheetAndPayslipPeriodsComeFromThePayrollResults()
        {
            var client = ScreenData.LoggedIn(site);
            // Employee 9002 has March results Basic 1000 and HRA 400 and a February Basic 900;
            // both swipe-card rows fall in April.
            site.Sql("010", "insert into tPay_PayrollResults (iEmpId, iPayDate, iComponentId, sComponent, fAmount) values "
                + "(9002, @p0, 1, 'Basic', 1000), (9002, @p0, 2, 'HRA', 400), (9002, @p1, 1, 'Basic', 900)", Date(2024, 3, 31), Date(2024, 2, 29));
            site.Sql("010", "insert into tPay_SwipeCard (iTransId, iEmpId, dFromDate) values (59901, 9002, @p0), (59902, 9002, @p1)", Date(2024, 4, 1), Date(2024, 4, 15));

            // PayDate 10 March picks the March results, and csvFields=Basic leaves HRA out.
            var paysheet = ScreenData.Get(client, "Transaction?iEmpId=9002&PayDate=" + Date(2024, 3, 10) + "&csvFields=Basic")["records"];
            Assert.Equal(1000m, (decimal)paysheet["Basic"]);
            Assert.Null(paysheet["HRA"]);

            // Months with results come newest first; IsTimesheet lists the swipe-card month
            // instead, and an iDate in July 2023, before every result, yields July 2023 alone.
            var periods = ScreenData.Get(client, "Transaction?iDate=" + Date(2024, 6, 1) + "&iEmpId=9002");
            Assert.Equal(new[] { "March 2024", "February 2024" }, periods.Select(p => (string)p["Name"]));
            Assert.Equal(new[] { "April 2024" }, ScreenData.Get(client, "Transaction?iDate=" + Date(2024, 6, 1) + "&iEmpId=9002&IsTimesheet=true").Select(p => (string)p["Name"]));
            var fallback = Assert.Single(ScreenData.Get(client, "Transaction?iDate=" + Date(2023, 7, 9) + "&iEmpId=9002"));
            Assert.Equal("July 2023", (string)fallback["Name"]);
        }

        [Fact]
        public void PayslipYearToDateStatementAndReportsArePdfsOfTheResults()
        {
            var client = ScreenData.LoggedIn(site);
            // Employee 9003 earns Basic 700 in January and 800 in February.
            site.Sql("010", "insert into tPay_PayrollResults (iEmpId, iPayDate, iComponentId, sComponent, fAmount) values (9003, @p0, 1, 'Basic', 700), (9003, @p1, 1, 'Basic', 800)",
                Date(2024, 1, 31), Date(2024, 2, 29));
            site.Sql("010", "insert into cPay_Menus (iMenuId, iModuleId) values (59013, 33)");
            // Each answer is a JSON string of base64 PDF bytes, decoded to ASCII so the text can
            // be searched.
            string Pdf(string url) => Encoding.ASCII.GetString(Convert.FromBase64String((string)ScreenData.Get(client, url)));

            string payslip = Pdf("Transaction?iEmpId=9003&PayDate=" + Date(2024, 2, 29));
            // PDF text operands sit in parentheses, so each expected text is searched with them.
            Assert.StartsWith("%PDF-1.4", payslip);
            Assert.Contains("(Payslip for February 2024)", payslip);
            Assert.Contains("(800.00)", payslip);
            // iYear gives the year-to-date sum, 700 + 800 = 1,500.00.
            Assert.Contains("(1,500.00)", Pdf("Transaction?iEmpId=9003&iYear=2024"));
            // Report 0 with menu 59013 (module 33, inserted above) names the company and year;
            // report 7 with menu 0 answers null.
            string report = Pdf("Transaction?iEmpId=9003&PayDate=" + Date(2024, 5, 1) + "&iReportId=0&CompanyName=Acme&iMenuId=59013");
            Assert.Contains("(Acme)", report);
            Assert.Contains("(Year: 2024)", report);
            Assert.Equal(JTokenType.Null, ScreenData.Get(client, "Transaction?iEmpId=9003&PayDate=" + Date(2024, 5, 1) + "&iReportId=7&CompanyName=Acme&iMenuId=0").Type);
        }

        [Fact]
        public void PreferenceScreenTypeAndSqlRowsAreRead()
        {
            // Inserted before logging in; menu 59011 leads to module 59001, whose seeded screen
            // type 2 is read back, as is preference 59/7 with value 3.
            site.Sql("010", "insert into cPay_Menus (iMenuId, iModuleId) values (59011, 59001)");
            var client = ScreenData.LoggedIn(site);
            Assert.Equal(3, (int)ScreenData.Get(client, "Transaction?iCategoryId=59&iFieldId=7")["records"]);
            Assert.Equal(2, (int)ScreenData.Get(client, "Transaction?iMenuId=59011")["records"]);
            Assert.Equal(2, (int)ScreenData.Get(client, "Transaction?iModuleId=59001")["records"]);

            // The SQL text of a request is not run.
            var sql = client.GetAsync("Transaction?sSQL=" + Uri.EscapeDataString("select sCode from mPay_Employee where iMasterId = 9001")).Result;
            // The employee code could appear only if the SQL had been executed.
            Assert.DoesNotContain("E9001", sql.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void MethodCallCreatesTheModelAndCallsItsMethod()
        {
            var client = ScreenData.LoggedIn(site);
            // Names the namespace, assembly, class and method to call; its result must list screen
            // 59001 as Expense claim.
            var screens = ScreenData.Get(client, "Transaction?sNamespace=HrmsApi.Models&sAssemblyName=HrmsApi&sClassName=DynamicScreenModel&sMethodName=GetModuleTypes");
            Assert.Contains(screens["records"], s => (int)s["Id"] == 59001 && (string)s["Name"] == "Expense claim");
        }
    }
}
