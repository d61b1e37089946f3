/*
 * Exercises two chatbot paths against the shared site. The first is MobileDialogflow, which a
 * logged-in employee calls for chat history, agent settings, the cube schema and ad hoc cube
 * queries. The second is the VelmeTra fulfilment, which turns a webhook's intent parameters into a
 * Cube.js query or a receivables answer and posts its result to the ERP server. Fulfil puts the
 * company code and a session name, joined by ^, into the session path. Posted later finds that
 * request's post in erpserver-posts.txt by the same session name, so each fulfilment call needs a
 * session name of its own. Sale and FocusDate seed vouchers whose dates use the packed year,
 * month, day form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    /// <summary>
    /// The mobile chatbot's endpoints (MobileDialogflow) and the Dialogflow fulfilment (VelmeTra), with the
    /// ERP engine and ERP server stand-ins that site.sh starts.
    /// </summary>
    [Collection("site")]
    public class ChatbotTests
    {
        private readonly SiteFixture site;

        public ChatbotTests(SiteFixture site) => this.site = site;

        private static StringContent JsonBody(JObject body) => new StringContent(body.ToString(), Encoding.UTF8, "application/json");

        /// <summary>A client logged in as a new self-service employee of company 010.</summary>
        private HttpClient LoggedIn(int employeeId)
        {
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus, sLoginName, sPassword, iRoleId, iUserId) values (@p0, @p1, @p2, 61, @p3, 'pw', 2, 0)",
                employeeId, "Chat " + employeeId, "E" + employeeId, "chat" + employeeId);
            var client = site.Client();
            // Authorize must answer status 1, so a failed login stops the test here; later calls
            // go through this same client.
            Assert.Equal(1, (int)SiteFixture.Authorize(client, "chat" + employeeId, "pw", "010", isEssLogin: true)["status"]);
            return client;
        }

        /// <summary>Posts a webhook request of the session to the fulfilment address and answers its reply text.</summary>
        private string Fulfil(string address, string session, JObject parameters, string company = "010")
        {
            // The last path segment is company^session, e.g. 010^t16501; the tests on companies
            // 0CT and 0CB rely on it to reach their own data.
            var request = new JObject
            {
                ["session"] = "projects/hr-agent/agent/sessions/" + company + "^" + session,
                ["queryResult"] = new JObject { ["queryText"] = "question " + session, ["parameters"] = parameters, ["intent"] = new JObject { ["displayName"] = "Ask" } },
            };
            var reply = SiteFixture.Json(site.Client().PostAsync(address, JsonBody(request)).Result);
            // Every fulfilment reply names Focus as its source; the answer text is in
            // fulfillmentText.
            Assert.Equal("Focus", (string)reply["source"]);
            return (string)reply["fulfillmentText"];
        }

        /// <summary>What the fulfilment posted to the ERP server stand-in for the session.</summary>
        private JObject Posted(string session)
        {
            // The ERP server's posts are kept one JSON object per line. RUN_DIR overrides the run
            // folder under the site root. Single fails if the session posted nothing or more than
            // once.
            string posts = Path.Combine(Environment.GetEnvironmentVariable("RUN_DIR") ?? Path.Combine(site.Root, "run"), "erpserver-posts.txt");
            return File.ReadAllLines(posts).Select(JObject.Parse).Single(p => ((string)p["SessionId"]).EndsWith("^" + session));
        }

        /// <summary>
        /// E.g. FocusDate(2024, 3, 15) = 2024·65536 + 3·256 + 15 = 132645647.
        /// </summary>
        private static int FocusDate(int year, int month, int day) => (year << 16) | (month << 8) | day;

        /// <summary>A sales voucher of one line, posted to the account.</summary>
        private void Sale(int id, string number, int date, int account, decimal amount, string company = "010")
        {
            // Header and body rows share the id, so each voucher has exactly one line; the account
            // goes in iBookNo and the amount in mAmount2.
            site.Sql(company, "insert into tCore_Header_0 (iHeaderId, iVoucherType, sVoucherNo, iDate, bUpdateFA, bUpdateStocks, bSuspended) values (@p0, 3329, @p1, @p2, 1, 1, 0)", id, number, date);
            site.Sql(company, "insert into tCore_Data_0 (iBodyId, iHeaderId, iType, iCode, iBookNo, mAmount1, mAmount2, bSuspendUpdateFA) values (@p0, @p0, 0, 16999, @p1, 0, @p2, 0)", id, account, amount);
        }

        /// <summary>The Cube.js query that an employee question posted to the ERP server.</summary>
        private JObject CubeJsQuery(string session, JObject parameters)
        {
            Assert.Equal("CubeJs Query  \n", Fulfil("VelmeTra", session, parameters));
            // The query travels URL-encoded in the first cell of the posted DataRows.
            return JObject.Parse(HttpUtility.UrlDecode((string)Posted(session)["DataRows"][0][0]));
        }

        [Fact]
        public void ChatbotHistoryIsTheLoggedInEmployeesOrTheGivenOnes()
        {
            var client = LoggedIn(16101);
            site.Sql("010", "insert into tPay_ChatbotHistory (iEmpId, sModuleName, sQuestion, sAnswer, dDate) values (16101, 'Leave', 'Leaves left?', 'Five.', '2024-03-02 09:00:00')");
            site.Sql("010", "insert into tPay_ChatbotHistory (iEmpId, sModuleName, sQuestion, sAnswer, dDate) values (16101, 'Payroll', 'Net pay?', '1200.', '2024-03-01 09:00:00')");
            site.Sql("010", "insert into tPay_ChatbotHistory (iEmpId, sModuleName, sQuestion, sAnswer, dDate) values (16102, 'Leave', 'Holidays?', 'Two.', '2024-03-01 09:00:00')");

            // An empty iMasterId falls back to the logged-in employee 16101; the explicit 16102
            // returns only that employee's row.
            var own = SiteFixture.Json(client.GetAsync("MobileDialogflow?iMasterId=").Result);
            var other = SiteFixture.Json(client.GetAsync("MobileDialogflow?iMasterId=16102").Result);

            Assert.Equal(1, (int)own["status"]);
            // Oldest first: Net pay?, dated 1 March, precedes Leaves left?, dated 2 March.
            Assert.Equal(new[] { "Net pay?", "Leaves left?" }, own["records"].Select(r => (string)r["sQuestion"]));
            Assert.Equal("Five.", (string)own["records"][1]["sAnswer"]);
            Assert.Equal("Holidays?", (string)Assert.Single(other["records"])["sQuestion"]);
        }

        [Fact]
        public void DialogflowSettingsComeWithTheMasterFieldsAndTheLastSettingsKeyFileCopiedToTheTempFolder()
        {
            var client = LoggedIn(16201);
            string store = site.AppSetting("FileStorePath"), id = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(store);
            // A key file stored the way uploads are: the content in id.dat, and the metadata with
            // its display Name in id.json.
            File.WriteAllText(Path.Combine(store, id + ".dat"), "{\"type\":\"service_account\"}");
            File.WriteAllText(Path.Combine(store, id + ".json"), new JObject { ["_id"] = id, ["Name"] = "agent16201.json" }.ToString());
            // Two non-CX settings, only the second pointing at the stored file, and one CX setting
            // that IsDialogflowCX=false leaves out.
            site.Sql("010", "insert into cPay_DialogflowSettings (iSettingId, bIsDialogflowCX, sProjectId, FileUploadGUID) values (16201, 0, 'es-old', 'none')");
            site.Sql("010", "insert into cPay_DialogflowSettings (iSettingId, bIsDialogflowCX, sProjectId, FileUploadGUID) values (16202, 0, 'es-new', @p0)", id);
            site.Sql("010", "insert into cPay_DialogflowSettings (iSettingId, bIsDialogflowCX, sProjectId, FileUploadGUID) values (16203, 1, 'cx', 'none')");
            site.Sql("010", "insert into cCore_CommonMasterFields (iMasterTypeId, iFieldId, sFieldName, sCaption, iDataType) values (16201, 1, 'sName', 'Name', 1)");
            try
            {
                var json = SiteFixture.Json(client.GetAsync("MobileDialogflow?sCompCode=010&IsDialogflowCX=false").Result);

                Assert.Equal(1, (int)json["status"]);
                var settings = json["records"]["lstDialogFlowDS"];
                Assert.Equal(new[] { "es-old", "es-new" }, settings.Select(s => (string)s["sProjectId"]));
                Assert.Equal("agent16201.json", (string)settings[1]["sAttachment"]);
                // Message carries the path of the temporary copy, the same path the setting
                // reports as FilePath; the copy is deleted once its content is checked.
                string path = (string)json["Message"];
                Assert.Equal(path, (string)settings[1]["FilePath"]);
                Assert.Equal("{\"type\":\"service_account\"}", File.ReadAllText(path));
                File.Delete(path);
                Assert.Contains(json["records"]["lstMasterFields"], f => (int)f["iMasterTypeId"] == 16201 && (string)f["sCaption"] == "Name");
            }
            finally
            {
                // Runs even when an assertion fails, so the store keeps none of this test's files.
                foreach (string file in Directory.GetFiles(store, id + ".*"))
                    File.Delete(file);
            }
        }

        [Fact]
        public void SchemaListsTheCompanysCubesWithTheirMembers()
        {
            var client = LoggedIn(16301);
            site.Sql("010", "insert into cPay_DynamicSchemaCube (iCubeId, sName, sSql, sMeasures, sDimensions) values (16301, 'Cube16301', 'select * from mPay_Employee', @p0, @p1)",
                "{\"count\":{\"type\":\"count\"}}", "{\"sName\":{\"sql\":\"${CUBE}.sName\",\"type\":\"string\"}}");

            // Without a query string the endpoint answers the schema. Assert.Single with a
            // predicate requires exactly one cube of this name among all of the company's cubes.
            var json = SiteFixture.Json(client.GetAsync("MobileDialogflow").Result);

            Assert.Equal(1, (int)json["status"]);
            var cube = Assert.Single(json["records"], c => (string)c["name"] == "Cube16301");
            Assert.Equal("count", (string)cube["measures"]["count"]["type"]);
            Assert.Equal("${CUBE}.sName", (string)cube["dimensions"]["sName"]["sql"]);
        }

        [Fact]
        public void QueryOfAnIntentAnswersItsResultSetOnTheSchema()
        {
            var client = LoggedIn(16401);
            // The cube covers only employees 16402 to 16499, and its active segment keeps rows
            // with status 61.
            site.Sql("010", "insert into cPay_DynamicSchemaCube (iCubeId, sName, sSql, sMeasures, sDimensions, sSegments) values (16401, 'Staff16401', 'select * from mPay_Employee where iMasterId between 16402 and 16499', @p0, @p1, @p2)",
                "{\"count\":{\"type\":\"count\"}}", "{\"sName\":{\"type\":\"string\"},\"iEmployeeStatus\":{\"sql\":\"${CUBE}.iEmployeeStatus\",\"type\":\"number\"}}",
                "{\"active\":{\"sql\":\"${CUBE}.iEmployeeStatus = 61\"}}");
            foreach (var (id, name, status) in new[] { (16402, "Ann", 61), (16403, "Ben", 61), (16404, "Cyd", 62), (16405, "Dan", 61) })
                site.Sql("010", "insert into mPay_Employee (iMasterId, sName, iEmployeeStatus) values (@p0, @p1, @p2)", id, name, status);
            // records holds the result as a JSON string, so it is parsed a second time.
            JObject Query(JObject query) => JObject.Parse((string)SiteFixture.Json(client.PostAsync("MobileDialogflow", JsonBody(query)).Result)["records"]);

            // Dan is filtered out, leaving Ann and Ben with status 61 and Cyd with 62, which gives
            // the rows (61, 2) and (62, 1).
            var byStatus = Query(new JObject
            {
                ["sIntentName"] = "headcount", ["lstMeasures"] = new JArray("Staff16401.count"), ["lstDimensions"] = new JArray("Staff16401.iEmployeeStatus"),
                ["lstFilters"] = new JArray(new JObject { ["member"] = "Staff16401.sName", ["operator"] = "notEquals", ["values"] = new JArray("Dan") }),
            });
            // The segment drops Cyd, whose status is 62. Ann, Ben and Dan all contain n, so all
            // three stay.
            var active = Query(new JObject
            {
                ["sIntentName"] = "names", ["lstDimensions"] = new JArray("Staff16401.sName"), ["lstSegments"] = new JArray("Staff16401.active"),
                ["lstFilters"] = new JArray(new JObject { ["member"] = "Staff16401.sName", ["operator"] = "contains", ["values"] = new JArray("n") }),
            });
            // A member of an unknown cube is answered with an error inside records rather than a
            // failed request.
            var unknown = Query(new JObject { ["sIntentName"] = "x", ["lstMeasures"] = new JArray("Nowhere.count") });

            Assert.Equal("headcount", (string)byStatus["intent"]);
            Assert.Equal(new[] { (61, 2), (62, 1) }, byStatus["data"].Select(r => ((int)r["Staff16401.iEmployeeStatus"], (int)r["Staff16401.count"])));
            Assert.Equal(new[] { "Ann", "Ben", "Dan" }, active["data"].Select(r => (string)r["Staff16401.sName"]));
            Assert.Equal("Unknown member Nowhere.count", (string)unknown["error"]);
        }

        [Fact]
        public void TimeDimensionsGroupByTheirGranularityWithinTheirDateRange()
        {
            var client = LoggedIn(16411);
            site.Sql("010", "insert into cPay_DynamicSchemaCube (iCubeId, sName, sSql, sMeasures, sDimensions) values (16411, 'Logins16411', 'select * from mPay_Employee where iMasterId between 16412 and 16419', @p0, @p1)",
                "{\"count\":{\"type\":\"count\"}}", "{\"dFirstLogin\":{\"type\":\"time\"}}");
            // Logins fall on 31 Dec at 23:00, 3 Jan, 20 Jan and 5 Feb; each case below picks a
            // different subset of them.
            foreach (var (id, login) in new[] { (16412, "2023-12-31 23:00"), (16413, "2024-01-03 10:00"), (16414, "2024-01-20 08:30"), (16415, "2024-02-05 09:00") })
                site.Sql("010", "insert into mPay_Employee (iMasterId, sName, dFirstLogin) values (@p0, 'E', @p1)", id, DateTime.Parse(login));
            // Result keys are member.granularity, e.g. Logins16411.dFirstLogin.month, which
            // Periods reads back together with the count.
            JToken Data(string granularity, JToken dateRange) => JObject.Parse((string)SiteFixture.Json(client.PostAsync("MobileDialogflow", JsonBody(new JObject
            {
                ["sIntentName"] = "logins", ["lstMeasures"] = new JArray("Logins16411.count"),
                ["lstTimeDimensions"] = new JArray(new JObject { ["dimension"] = "Logins16411.dFirstLogin", ["granularity"] = granularity, ["dateRange"] = dateRange }),
            })).Result)["records"]);
            IEnumerable<(string, int)> Periods(JToken answer, string granularity) =>
                answer["data"].Select(r => (((DateTime)r["Logins16411.dFirstLogin." + granularity]).ToString("yyyy-MM-dd HH:mm"), (int)r["Logins16411.count"]));

            // January holds 3 and 20 Jan and February holds 5 Feb; the December login lies outside
            // the range.
            Assert.Equal(new[] { ("2024-01-01 00:00", 2), ("2024-02-01 00:00", 1) }, Periods(Data("month", new JArray("2024-01-01", "2024-02-29")), "month"));
            // Weeks start on Monday: 3 Jan falls in the week of 1 Jan, and 20 Jan, a Saturday, in
            // the week of 15 Jan.
            Assert.Equal(new[] { ("2024-01-01 00:00", 1), ("2024-01-15 00:00", 1) }, Periods(Data("week", "from 2024-01-01 to 2024-01-31"), "week"));
            // A single date as the range keeps that day only, so only the 23:00 login counts,
            // bucketed to its hour.
            Assert.Equal(new[] { ("2023-12-31 23:00", 1) }, Periods(Data("hour", "2023-12-31"), "hour"));
            // An unsupported granularity is answered with an error; the date range is null here.
            Assert.Equal("Unknown granularity fortnight", (string)Data("fortnight", null)["error"]);
        }

        [Fact]
        public void EmployeeQuestionPostsItsCubeJsQueryToTheErpServer()
        {
            // The department entity value: the company code, then the name's UTF-8 bytes as pairs of letters A-P.
            string department = "010_" + string.Concat(Encoding.UTF8.GetBytes("Sales & Co").Select(b => $"{(char)('A' + (b >> 4))}{(char)('A' + (b & 15))}"));

            // Filters by department and experience. The encoded department must arrive decoded in
            // an equals filter, and greater than 5 years becomes a relative date range.
            string reply = Fulfil("VelmeTra", "t16501", new JObject
            {
                ["command"] = "display", ["tagnames"] = "employee", ["filterby"] = new JArray("department", "experience"),
                ["Department"] = department, ["threshold"] = "greater than", ["duration"] = new JObject { ["amount"] = 5, ["unit"] = "year" },
            });

            Assert.Equal("CubeJs Query  \n", reply);
            var query = JObject.Parse(HttpUtility.UrlDecode((string)Posted("t16501")["DataRows"][0][0]));
            Assert.Equal(new[] { "MPay_Employee.sName", "VmCore_Department.sName" }, query["dimensions"].Select(d => (string)d));
            Assert.Contains(query["filters"], f => (string)f["dimension"] == "VmCore_Department.sName" && (string)f["operator"] == "equals" && (string)f["values"][0] == "Sales & Co");
            Assert.Equal("from 5 year ago to now", (string)query["timeDimensions"][0]["dateRange"]);
        }

        [Fact]
        public void AnEmployeePeriodAppliesToADateColumn()
        {
            var period = new JObject { ["startDate"] = "2024-01-01T00:00:00", ["endDate"] = "2024-03-31T00:00:00" };

            // The same period lands on the joining date for a count question, and on the passport
            // expiry date once passport expire is among the filters.
            var count = CubeJsQuery("t28101", new JObject { ["DisplayValue"] = "are there", ["tagnames"] = "employee", ["date-period"] = period });
            var passports = CubeJsQuery("t28102", new JObject
            {
                ["command"] = "display", ["tagnames"] = "employee", ["filterby"] = new JArray("department", "passport expire"), ["Department"] = "Sales", ["date-period"] = period,
            });

            Assert.Equal("MuPay_Employee.dDateofJoining", (string)count["timeDimensions"][0]["dimension"]);
            Assert.Equal("MuPay_Employee_PersonalInformation.dPassportExpiryDt", (string)passports["timeDimensions"][0]["dimension"]);
        }

        [Fact]
        public void EmployeeFiltersTakeTheirOwnValuesAndOperators()
        {
            // reporting to is named but no Employee is given, so no iReportingTo filter is built.
            var noEmployee = CubeJsQuery("t28111", new JObject { ["command"] = "display", ["tagnames"] = "employee", ["filterby"] = new JArray("department", "reporting to"), ["Department"] = "Sales" });
            // An Employee value of plain digits is passed on unchanged, without the department's
            // letter encoding.
            var plainId = CubeJsQuery("t28112", new JObject { ["command"] = "display", ["tagnames"] = "employee", ["filterby"] = new JArray("reporting to"), ["Employee"] = "42" });
            var experience = CubeJsQuery("t28113", new JObject
            {
                ["command"] = "display", ["tagnames"] = "employee", ["filterby"] = new JArray("department", "experience"), ["Department"] = "Sales",
                ["threshold"] = "less than", ["duration"] = new JObject { ["amount"] = 3, ["unit"] = "year" },
            });

            Assert.DoesNotContain(noEmployee["filters"], f => (string)f["dimension"] == "MuPay_Employee.iReportingTo");
            Assert.Contains(plainId["filters"], f => (string)f["dimension"] == "MuPay_Employee.iReportingTo" && (string)f["values"][0] == "42");
            // less than 3 years gives exactly one filter on the joining date, with operator lte
            // and value 3, unlike greater than in the test above.
            var joined = Assert.Single(experience["filters"], f => (string)f["dimension"] == "MuPay_Employee.dDateofJoining");
            Assert.Equal(("lte", "3"), ((string)joined["operator"], (string)joined["values"][0]));
        }

        [Fact]
        public void ReceivablesSummaryTotalsTheAccountsSales()
        {
            site.Sql("010", "insert into mCore_Account (iMasterId, sName, iParentId) values (16601, 'Cust16601', 0)");
            Sale(16601, "SV16601", FocusDate(2024, 3, 15), 16601, 1500.50m);
            Sale(16602, "SV16602", FocusDate(2024, 4, 2), 16601, 2000m);

            // bReceivable with iStockBalances=0 asks for the summary answer: 1500.50 + 2000 =
            // 3500.50, shown with a thousands separator and posted as a plain number.
            string reply = Fulfil("VelmeTra?bReceivable=true&iStockBalances=0", "t16601", new JObject { ["DisplayValue"] = "amount", ["DataSet"] = "Sales", ["Account"] = "Cust16601" });

            Assert.Contains("3,500.50", reply);
            var posted = Posted("t16601");
            Assert.Equal(3500.50m, (decimal)posted["DataRows"][0][0]);
            // The posted SQL restricts body rows to the account's id.
            Assert.Contains("d.iBookNo=16601", (string)posted["DataQuery"]);
        }

        [Fact]
        public void ReceivablesDetailedListsTheAccountsSalesDocuments()
        {
            site.Sql("010", "insert into mCore_Account (iMasterId, sName, iParentId) values (16701, 'Cust16701', 0)");
            Sale(16701, "SV16701", FocusDate(2024, 3, 15), 16701, 1500.50m);
            Sale(16702, "SV16702", FocusDate(2024, 4, 2), 16701, 2000m);

            // DataSet and Account may also come as one-element arrays; iFlag=0 selects the
            // per-document listing.
            string reply = Fulfil("VelmeTra?bReceivable=true&iFlag=0", "t16701", new JObject { ["DataSet"] = new JArray("sales"), ["Account"] = new JArray("Cust16701") });

            // Days and months have no leading zeros. Each amount is right-aligned in 13 characters
            // and followed by two spaces, so '     1,500.50' is five spaces and eight characters.
            Assert.Equal("SV16701 Dated 15-3-2024 Amount     1,500.50  \nSV16702 Dated 2-4-2024 Amount     2,000.00  \n", reply);
            Assert.Equal("Document No.", (string)Posted("t16701")["ColumnInfo"][0]["strHeading"]);
        }

        [Fact]
        public void AGroupOfAccountsStandsForTheAccountsUnderIt()
        {
            // Region16801 holds Branch16802, which holds Cust16803; Cust16804 sits directly under
            // the region.
            site.Sql("010", "insert into mCore_Account (iMasterId, sName, iParentId) values (16801, 'Region16801', 0)");
            site.Sql("010", "insert into mCore_Account (iMasterId, sName, iParentId) values (16802, 'Branch16802', 16801)");
            site.Sql("010", "insert into mCore_Account (iMasterId, sName, iParentId) values (16803, 'Cust16803', 16802)");
            site.Sql("010", "insert into mCore_Account (iMasterId, sName, iParentId) values (16804, 'Cust16804', 16801)");
            Sale(16801, "SV16801", FocusDate(2024, 5, 1), 16803, 100m);
            Sale(16802, "SV16802", FocusDate(2024, 5, 2), 16804, 250m);

            // The region total takes both sales, 100 + 250 = 350. Counting the accounts with sales
            // under it gives 2. The branch lists only Cust16803's voucher.
            string total = Fulfil("VelmeTra?bReceivable=true&iStockBalances=0", "t16801", new JObject { ["DataSet"] = "sales", ["Account"] = "Region16801" });
            string accounts = Fulfil("VelmeTra?bReceivable=true&iStockBalances=0", "t16802",
                new JObject { ["DisplayValue"] = "are there", ["DataSet"] = "sales", ["TagNames"] = "Account", ["Account"] = "Region16801" });
            string documents = Fulfil("VelmeTra?bReceivable=true&iFlag=0", "t16803", new JObject { ["DataSet"] = "sales", ["Account"] = "Branch16802" });

            Assert.Contains("350.00", total);
            Assert.Equal("2  \n", accounts);
            Assert.StartsWith("SV16801 Dated 1-5-2024", documents);
            Assert.DoesNotContain("SV16802", documents);
        }

        [Fact]
        public void GroupsOfMastersAndGroupingsJoinEachTableOnceInBothHandlers()
        {
            // Region28201 holds Cust28202 and Cust28203, and Kit28201 holds Pen28202 and Ink28203.
            // Cust28202 buys Pen for 100 and 400, and Cust28203 buys Ink for 200.
            site.Sql("010", "insert into mCore_Account (iMasterId, sName, iParentId) values (28201, 'Region28201', 0), (28202, 'Cust28202', 28201), (28203, 'Cust28203', 28201), (28204, 'Cust28204', 0)");
            site.Sql("010", "insert into mCore_Product (iMasterId, sName, iParentId) values (28201, 'Kit28201', 0), (28202, 'Pen28202', 28201), (28203, 'Ink28203', 28201)");
            Sale(28201, "S28201", FocusDate(2024, 3, 1), 28202, 100m);
            Sale(28202, "S28202", FocusDate(2024, 3, 2), 28203, 200m);
            Sale(28203, "S28203", FocusDate(2024, 3, 3), 28202, 400m);
            // Links each voucher line to its product through the shared body id.
            site.Sql("010", "insert into tCore_Indta_0 (iBodyId, iProduct, fQuantity) values (28201, 28202, 1), (28202, 28203, 2), (28203, 28202, 4)");
            string Summary(string session, JObject parameters) => Fulfil("VelmeTra?bReceivable=true&iStockBalances=0", session, parameters);
            string Detailed(string session, JObject parameters) => Fulfil("VelmeTra?bReceivable=true&iFlag=0", session, parameters);

            string bothGroups = Summary("t28201", new JObject { ["DisplayValue"] = "amount", ["DataSet"] = "sales", ["Account"] = "Region28201", ["Product"] = "Kit28201" });
            string bothGroupsListed = Detailed("t28202", new JObject { ["DisplayValue"] = "amount", ["DataSet"] = "sales", ["Account"] = "Region28201", ["Product"] = "Kit28201" });
            string byProduct = Summary("t28203", new JObject { ["DisplayValue"] = "amount", ["DataSet"] = "sales", ["Product"] = "Pen28202", ["GroupBy"] = "by product" });
            string byProductListed = Detailed("t28204", new JObject { ["DisplayValue"] = "amount", ["DataSet"] = "sales", ["Product"] = "Pen28202", ["GroupBy"] = "by product" });
            string documentsByAccount = Detailed("t28205", new JObject { ["DataSet"] = "sales", ["Account"] = "Region28201", ["GroupBy"] = "by account" });

            // All three sales fall under both groups, so the total is 100 + 200 + 400 = 700; any
            // repeated row would push it higher.
            Assert.Contains("700.00", bothGroups);
            Assert.Equal(new[] { "100.00", "200.00", "400.00" }, bothGroupsListed.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).OrderBy(a => a));
            Assert.StartsWith("Pen28202 ", byProduct);
            // Pen28202's vouchers add up to 100 + 400 = 500.
            Assert.Contains("500.00", byProduct);
            Assert.Equal(new[] { "100.00", "400.00" }, byProductListed.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).OrderBy(a => a));
            var documents = documentsByAccount.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(' ')[0]).ToList();
            Assert.Equal(new[] { "S28201", "S28202", "S28203" }, documents.OrderBy(d => d));
            // Documents come grouped by account: Cust28202's S28201 and S28203 first, then
            // Cust28203's S28202.
            Assert.Equal("S28202", documents.Last());
        }

        [Fact]
        public void TotalsSortedByDateOrAveragedByWeekGroupTheirRows()
        {
            // Region28301 holds Cust28302 (100 on 1 Mar, 400 on 3 Mar) and Cust28303 (200 on 2
            // Mar). Cust28304 stands alone with 100 on 30 Apr and 300 on 2 May.
            site.Sql("010", "insert into mCore_Account (iMasterId, sName, iParentId) values (28301, 'Region28301', 0), (28302, 'Cust28302', 28301), (28303, 'Cust28303', 28301), (28304, 'Cust28304', 0)");
            Sale(28301, "S28301", FocusDate(2024, 3, 1), 28302, 100m);
            Sale(28302, "S28302", FocusDate(2024, 3, 2), 28303, 200m);
            Sale(28303, "S28303", FocusDate(2024, 3, 3), 28302, 400m);
            Sale(28304, "S28304", FocusDate(2024, 4, 30), 28304, 100m);
            Sale(28305, "S28305", FocusDate(2024, 5, 2), 28304, 300m);
            // Sets the amount and sales parameters on the given object and returns the reply
            // together with the SQL that the fulfilment posted.
            JObject Total(string session, JObject parameters)
            {
                parameters["DisplayValue"] = "amount";
                parameters["DataSet"] = "sales";
                return new JObject { ["reply"] = Fulfil("VelmeTra?bReceivable=true&iStockBalances=0", session, parameters), ["query"] = Posted(session)["DataQuery"] };
            }

            // Both customers exceed 100, with 500 and 200. recent puts Cust28302 first, because
            // its last sale on 3 Mar is later than Cust28303's on 2 Mar.
            var recent = Total("t28301", new JObject { ["Account"] = "Region28301", ["GroupBy"] = "by account", ["Sort"] = "recent", ["Threshold"] = "more than", ["number"] = "100" });
            // oldest also puts Cust28302 first, because its first sale on 1 Mar is earlier than 2
            // Mar.
            var oldest = Total("t28302", new JObject { ["Account"] = "Region28301", ["GroupBy"] = "by account", ["Sort"] = "oldest" });
            // Cust28304's two sales fall in the same week and the same quarter, so each answer is
            // a single line averaging (100 + 300) / 2 = 200.00.
            var weekly = Total("t28303", new JObject { ["Account"] = "Cust28304", ["average"] = "weekly average" });
            var quarterly = Total("t28304", new JObject { ["Account"] = "Cust28304", ["average"] = "quarterly average" });

            Assert.StartsWith("Cust28302 ", (string)recent["reply"]);
            Assert.Contains("Cust28303 ", (string)recent["reply"]);
            Assert.StartsWith("Cust28302 ", (string)oldest["reply"]);
            Assert.DoesNotMatch(@"sum\(|min\(", (string)oldest["query"]);
            Assert.Contains("200.00", Assert.Single(((string)weekly["reply"]).Split('\n', StringSplitOptions.RemoveEmptyEntries)));
            Assert.Contains("200.00", Assert.Single(((string)quarterly["reply"]).Split('\n', StringSplitOptions.RemoveEmptyEntries)));
            Assert.DoesNotContain("Avg(", (string)weekly["query"]);
        }

        [Fact]
        public void ACustomTagFiltersAndGroupsThroughOneJoin()
        {
            // The table is created in company 0CT, so company 010, used by the other tests, keeps
            // its schema.
            site.Sql("0CT", "create table mCore_Branch (iMasterId int not null primary key, sName nvarchar(200), iParentId int)");
            site.Sql("0CT", "insert into mCore_Branch (iMasterId, sName, iParentId) values (28401, 'North28401', 0), (28402, 'South28402', 0)");
            // The tag's name, Branch, matches both the question's parameter name and the
            // mCore_Branch table created above.
            site.Sql("0CT", "insert into cCore_Tags (iTagId, sName, bFaTag, bInvTag) values (3, 'Branch', 0, 0)");
            Sale(28401, "S28401", FocusDate(2024, 6, 1), 1, 150m, "0CT");
            Sale(28402, "S28402", FocusDate(2024, 6, 2), 1, 250m, "0CT");
            // Each voucher line gets its branch through the tag values table, keyed by body id.
            site.Sql("0CT", "insert into tCore_Data_Tags_0 (iBodyId, iTagId, iTagValue) values (28401, 3, 28401), (28402, 3, 28402)");
            var question = new JObject { ["DisplayValue"] = "amount", ["DataSet"] = "sales", ["Branch"] = "North28401", ["GroupBy"] = "by Branch" };

            string total = Fulfil("VelmeTra?bReceivable=true&iStockBalances=0", "t28401", question, "0CT");
            string listed = Fulfil("VelmeTra?bReceivable=true&iFlag=0", "t28402", question, "0CT");

            // Only North28401's 150 is counted, once, in both the grouped total and the listing.
            Assert.StartsWith("North28401 ", total);
            Assert.Contains("150.00", total);
            Assert.Equal("150.00", listed.Trim());
        }

        [Fact]
        public void ACompanyWithoutTagsIsAnsweredWithoutTags()
        {
            // Company 0CB loses its tag table, and both the summary and the listing must still
            // answer.
            site.Sql("0CB", "drop table cCore_Tags");
            Sale(28501, "S28501", FocusDate(2024, 7, 1), 1, 350m, "0CB");

            string total = Fulfil("VelmeTra?bReceivable=true&iStockBalances=0", "t28501", new JObject { ["DisplayValue"] = "amount", ["DataSet"] = "sales" }, "0CB");
            string documents = Fulfil("VelmeTra?bReceivable=true&iFlag=0", "t28502", new JObject { ["DataSet"] = "sales" }, "0CB");

            Assert.Contains("350.00", total);
            // The amount is padded to 13 characters: seven spaces and 350.00.
            Assert.Equal("S28501 Dated 1-7-2024 Amount       350.00  \n", documents);
        }
    }
}
