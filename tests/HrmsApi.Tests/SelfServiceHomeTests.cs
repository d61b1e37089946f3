/*
 * Covers the employee self-service endpoints: menus, subordinates, main view, profile, message
 * board, dashboard and organisation chart. Each test seeds employees in company 010 through
 * Employee, which gives each one a login and a first revision with a reporting line. The test then
 * logs in with the self-service flag of Authorize and reads an endpoint's records over the session
 * cookie. Each test uses its own block of ids, because all tests share the one database the
 * fixture starts fresh.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class SelfServiceHomeTests
    {
        private readonly SiteFixture site;

        public SelfServiceHomeTests(SiteFixture site) => this.site = site;

        /// <summary>Puts an employee (login "ess{id}", password "pw") in the master, with a first revision reporting to the manager.</summary>
        private void Employee(int id, string name, int reportingTo, int status = 61, int roleId = 0)
        {
            // Status 61 is used for employees the endpoints are expected to list, and 62 for those
            // they leave out. iUserId 0 means the employee has no ERP user.
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus, sLoginName, sPassword, iRoleId, iUserId) values (@p0, @p1, @p2, @p3, @p4, 'pw', @p5, 0)",
                id, name, "E" + id, status, "ess" + id, roleId);
            // Revision 1 sets the reporting line. Tests move that line by adding revision 2, which
            // the endpoints treat as the current one.
            site.Sql("010", "insert into muPay_Employee (iMasterId, iRevisionId, iReportingTo) values (@p0, 1, @p1)", id, reportingTo);
        }

        private HttpClient LogIn(int empId)
        {
            var client = site.Client();
            // isEssLogin selects the employee login, which uses the "ess" login name and password
            // stored on the employee master.
            Assert.Equal(1, (int)SiteFixture.Authorize(client, "ess" + empId, "pw", "010", isEssLogin: true)["status"]);
            return client;
        }

        private static JToken Records(HttpClient client, string url)
        {
            // Json fails the test unless the answer is HTTP 200, and the check on the next line
            // also requires status 1.
            var answer = SiteFixture.Json(client.GetAsync(url).Result);
            Assert.Equal(1, (int)answer["status"]);
            return answer["records"];
        }

        private static int Today(int days = 0)
        {
            // Days are added before packing, so an offset that crosses a month end still gives a
            // valid packed date.
            var d = DateTime.Today.AddDays(days);
            return (d.Year << 16) | (d.Month << 8) | d.Day;
        }

        [Fact]
        public void MenusAreThoseTheProfilesOfTheLoginsRoleGrant()
        {
            Employee(7001, "Menu User", 0, roleId: 7011);
            site.Sql("010", "insert into tuPay_Role_Profile (iTransId, iProfileId) values (7011, 7012)");
            // Two menus are at the top level (parent 0) and Apply is a child of Leave.
            site.Sql("010", "insert into cPay_Menus (iMenuId, sMenuName, iParentId, iModuleId, iSequence) values (7021, 'Leave', 0, 7031, 1), (7022, 'Apply', 7021, 7032, 1), (7023, 'Payroll', 0, 7033, 2)");
            // Profile 7012, which role 7011 links to, grants Apply and Leave but not Payroll.
            site.Sql("010", "insert into tuPay_MenuRights (iTransId, iMenuId) values (7012, 7022), (7012, 7021)");

            var menus = Records(LogIn(7001), "Menus");

            // Payroll 7023 is missing because the profile grants no right to it, and Leave comes
            // before its child Apply.
            Assert.Equal(new[] { "7021 Leave 0 7031", "7022 Apply 7021 7032" }, menus.Select(m => $"{m["iMenuId"]} {m["sMenuName"]} {m["iParentId"]} {m["iModuleId"]}"));
        }

        [Fact]
        public void SubordinatesAreAPageOfThoseWhoseCurrentRevisionReportsToTheEmployee()
        {
            Employee(7101, "Boss", 0);
            Employee(7102, "Zed", 7101);
            Employee(7103, "Amy", 7101);
            // Status 62 keeps this employee out of the list, even though it reports to 7101.
            Employee(7104, "Left", 7101, status: 62);
            Employee(7105, "Moved", 7101);
            // Revision 2 moves 7105 to 7102, so 7101 no longer counts it as a subordinate.
            site.Sql("010", "insert into muPay_Employee (iMasterId, iRevisionId, iReportingTo) values (7105, 2, 7102)");
            var client = LogIn(7101);

            // iEmpId=0 gives the subordinates of the logged-in employee, sorted by name: Amy comes
            // before Zed although Zed was added first. Both fit on page 1, so page 2 is empty.
            Assert.Equal(new[] { "Amy", "Zed" }, Records(client, "Subordinat?iEmpId=0&iPageNumber=1").Select(e => (string)e["sName"]));
            Assert.Empty(Records(client, "Subordinat?iEmpId=0&iPageNumber=2"));
            // A POST with iEmpId gives that employee's subordinates: 7105 reports to 7102 through
            // its revision 2.
            var answer = SiteFixture.Json(client.PostAsync("Menus?iEmpId=7102&iPageNumber=1", new StringContent("")).Result);
            Assert.Equal(7105, (int)Assert.Single(answer["records"])["iEmpId"]);
        }

        [Fact]
        public void MainViewIsAPageOfTheRecordsOfTheScreenBehindTheMenuInTheColumnsOfItsListLayout()
        {
            Employee(7201, "Lead", 0);
            Employee(7202, "Member", 7201);
            site.Sql("010", "insert into cPay_Menus (iMenuId, sMenuName, iParentId, iModuleId, iSequence) values (7211, 'Face IDs', 0, 7221, 1)");
            // Module 7221 has two default layouts, one of type 1 and one of type 2. The columns
            // are expected from layout 7231, the type 1 layout.
            site.Sql("010", "insert into cPay_Layout (iLayoutId, iModuleId, iLayoutType, bIsDefault) values (7231, 7221, 1, 1), (7232, 7221, 2, 1)");
            site.Sql("010", "insert into vPay_Fields (iFieldId, iTypeId, iLanguageId, sCaption, sFieldName, sTableName) values (7241, 7221, 0, 'Document', 'sDocNo', 'tPay_FacialRecognition'), (7242, 7221, 0, 'Remarks', 'sRemarks', 'tPay_FacialRecognition')");
            // The rows go in out of order on purpose, so the column order must come from
            // iColIndex.
            site.Sql("010", "insert into cPay_PageViewField (iLayoutId, iGroupId, iFieldId, iColIndex) values (7231, 0, 7242, 2), (7231, 0, 7241, 1), (7232, 0, 7242, 1)");
            // Rows are added for the login (7201), its subordinate (7202) and an employee outside
            // its line (7209).
            site.Sql("010", "insert into tPay_FacialRecognition (iTransId, sDocNo, iEmpId, sRemarks) values (7251, 'D1', 7201, 'own'), (7252, 'D2', 7202, 'team'), (7253, 'D3', 7209, 'other')");
            var client = LogIn(7201);

            var view = Records(client, "MainView?iMenuId=7211&iPageNumber=1");
            // The columns follow iColIndex of layout 7231, pairing each field name with its
            // caption.
            Assert.Equal(new[] { "sDocNo Document", "sRemarks Remarks" }, view["lstColumns"].Select(c => $"{c["ID"]} {c["Value"]}"));
            // Without iFlag, all three rows come back, newest iTransId first. The filter ignores
            // rows with lower ids in the shared table.
            Assert.Equal(new[] { "7253 D3 other", "7252 D2 team", "7251 D1 own" },
                view["lstRows"].Where(r => (int)r["iTransId"] > 7250).Select(r => $"{r["iTransId"]} {r["sDocNo"]} {r["sRemarks"]}"));
            // The self-service tabs: the login's own records (1) and those of the employees who report to the login (2).
            Assert.Equal("D1", (string)Assert.Single(Records(client, "MainView?iMenuId=7211&iPageNumber=1&iFlag=1")["lstRows"])["sDocNo"]);
            Assert.Equal("D2", (string)Assert.Single(Records(client, "MainView?iMenuId=7211&iPageNumber=1&iFlag=2")["lstRows"])["sDocNo"]);

            // An unknown menu still answers HTTP 200, but with status 0 and an error message
            // naming the id.
            var unknown = SiteFixture.Json(client.GetAsync("MainView?iMenuId=7299&iPageNumber=1").Result);
            Assert.Equal(0, (int)unknown["status"]);
            Assert.Equal("No menu has the id 7299.", (string)unknown["errors"][0]["message"]);
        }

        [Fact]
        public void ProfileHasTheVisibleFieldsOfTheTabsTheRoleMaySeeWithTheirValuesAtTheCurrentRevision()
        {
            Employee(7301, "Old Head", 0);
            Employee(7302, "New Head", 0);
            Employee(7303, "Ravi Menon", 7301, roleId: 7311);
            // Revision 2 moves 7303 from Old Head to New Head, and the profile is expected to read
            // this revision.
            site.Sql("010", "insert into muPay_Employee (iMasterId, iRevisionId, iReportingTo) values (7303, 2, 7302)");
            site.Sql("010", "insert into tuPay_Role_Profile (iTransId, iProfileId) values (7311, 7312)");
            // Role 7311 leads to profile 7312, which has a tab right on tab 7322 of module 2996
            // with actions 1.
            site.Sql("010", "insert into tuPay_MasterTabRights (iTransId, iModuleId, iTabId, iActions) values (7312, 2996, 7322, 1)");
            site.Sql("010", "insert into cPay_Layout (iLayoutId, iModuleId, iLayoutType, bIsDefault) values (7331, 2996, 2, 1)");
            site.Sql("010", "insert into cPay_PageViewGroups (iGroupId, iLayoutId, bIsHideGroup) values (7332, 7331, 0)");
            // Five fields are seeded. Password is hidden (bHidden 1), History is a table field
            // (bTableType 1), and Grade sits on tab 7322. The other two are plain fields on tab
            // 7321.
            site.Sql("010", @"insert into vPay_Fields (iFieldId, iTypeId, iLanguageId, iTabId, sGroupCaption, iTabSequence, sCaption, sFieldName, sTableName, iDataTypeId, bTableType, bHidden) values
                (7341, 2996, 0, 7321, 'Personal', 1, 'Employee Code', 'sCode', 'mPay_Employee', 0, 0, 0),
                (7342, 2996, 0, 7321, 'Personal', 1, 'Reports To', 'iReportingTo', 'muPay_Employee', 12, 0, 0),
                (7343, 2996, 0, 7321, 'Personal', 1, 'Password', 'sPassword', 'mPay_Employee', 0, 0, 1),
                (7344, 2996, 0, 7321, 'Personal', 1, 'History', 'iRevisionId', 'muPay_Employee', 20, 1, 0),
                (7345, 2996, 0, 7322, 'Salary', 2, 'Grade', 'sName', 'mPay_Employee', 0, 0, 0)");
            // All five fields are placed in layout 7331 in the order 1 to 5, so any field left out
            // of the result is dropped by its own settings rather than by the layout.
            site.Sql("010", "insert into cPay_PageViewField (iLayoutId, iGroupId, iFieldId, iColIndex) values (7331, 7332, 7341, 1), (7331, 7332, 7342, 2), (7331, 7332, 7343, 3), (7331, 7332, 7344, 4), (7331, 7332, 7345, 5)");

            var profile = Records(LogIn(7303), "EmployeeProfile?iEmployeeId=7303");

            Assert.Equal("Ravi Menon", (string)profile["sName"]);
            Assert.Equal(2, (int)profile["iRevisionId"]);
            // The name comes from the reporting line of the current revision, 7302.
            Assert.Equal("New Head", (string)profile["sReportingTo"]);
            // Only Employee Code and Reports To are expected. Value1 carries the data type id, and
            // Reports To shows the id 7302, not a name.
            Assert.Equal(new[] { "Employee Code E7303 0", "Reports To 7302 12" }, profile["FieldValuePair"].Select(f => $"{f["ID"]} {f["Value"]} {f["Value1"]}"));
        }

        [Fact]
        public void MessagesAreTheItemsOfTheBoardShownTodayToTheEmployeeOrToAll()
        {
            Employee(7401, "Reader", 0);
            // The four messages are: 7411 for the reader from today with no end (iToDate 0); 7412
            // for everyone (iEmpId 0) from yesterday to tomorrow; 7413 for another employee; and
            // 7414, which ended yesterday.
            site.Sql("010", "insert into tPay_MessageBoard (iMessageId, sSubject, sMessage, iEmpId, iFromDate, iToDate) values (7411, 'Mine', 'For you', 7401, @p0, 0), (7412, 'All', 'For all', 0, @p1, @p2), (7413, 'Other', 'Not yours', 7402, @p0, 0), (7414, 'Old', 'Over', 7401, @p3, @p1)",
                Today(), Today(-1), Today(1), Today(-9));

            var messages = Records(LogIn(7401), "Messege?iEmpId=7401");

            // Only the reader's open message and the message for all are expected, in id order.
            // Messages with lower ids from other tests are filtered out.
            Assert.Equal(new[] { "Mine For you", "All For all" }, messages.Where(m => (int)m["iMessageId"] > 7400).Select(m => $"{m["sSubject"]} {m["sMessage"]}"));
        }

        [Fact]
        public void DashboardHasTheChartsOfTheDashletsOnTheDefaultDashboardOfTheUserOfTheLoginsRole()
        {
            Employee(7501, "Viewer", 0, roleId: 7511);
            // The dashboard belongs to ERP user 7521, which the employee reaches through the role
            // they share, 7511. Its password is encrypted as the site stores ERP passwords.
            site.Sql("010", "insert into mSec_Users (iUserId, sLoginName, sPassword, iRoleId) values (7521, 'dash7521', @p0, 7511)", site.Encrypt("x"));
            // Dashboard 7532 is the default one, so only its dashlets count.
            site.Sql("010", "insert into cCore_DashBoard (iDashBoardId, sName, iUserId, bSetAsDefault) values (7531, 'Mine', 7521, 0), (7532, 'Team', 7521, 1)");
            site.Sql("010", "insert into cCore_DashBoardCustomization (iDashBoardId, iUserId, iDashletId, iSequence) values (7532, 7521, 7541, 1), (7531, 7521, 7542, 1)");
            // Dashlet 7541 runs a query with @p0. The result "dash7521 7521" shows that @p0 is
            // filled with the user's id.
            site.Sql("010", "insert into cCore_Dashlets (iDashletId, iModuleId, iDashletType, sQuery) values (7541, 7551, 3, 'select sLoginName, iUserId from mSec_Users where iUserId = @p0'), (7542, 7551, 1, 'select 1 x, 2 y')");

            // Only dashlet 7541 from the default dashboard appears. Dashlet 7542, on dashboard
            // 7531, does not.
            var chart = Assert.Single(Records(LogIn(7501), "Dashboard")["DashletInfolist"]);

            Assert.Equal(3, (int)chart["iDashBoardType"]);
            // The chart name is the name of the query's second column, and each point pairs the
            // first column (x) with the second (y).
            Assert.Equal("iUserId", (string)chart["sDashBoardName"]);
            Assert.Equal("dash7521 7521", string.Join(";", chart["xyAxisDictionary"].Select(p => $"{p["XAxisValue"]} {p["YAxisValue"]}")));

            // An employee whose role has no user and who has no dashboard gets no charts, and no error.
            Employee(7502, "No Dashboards", 0, roleId: 7512);
            // Here the answer is status 0 with an empty error list rather than an error.
            var none = SiteFixture.Json(LogIn(7502).GetAsync("Dashboard").Result);
            Assert.Equal(0, (int)none["status"]);
            Assert.Empty(none["errors"]);
        }

        [Fact]
        public void OrganisationChartIsTheHtmlOfTheReportingLinesUnderTheTopOfTheLoginsLine()
        {
            Employee(7601, "Top", 0);
            Employee(7602, "Middle", 7601);
            Employee(7603, "Bottom", 7602);
            Employee(7604, "Side", 7601);
            // Status 62 keeps 7605 out of the chart, although it reports to the login's own node.
            Employee(7605, "Gone", 7602, status: 62);

            // The records are a single HTML string, not a list.
            string html = (string)Records(LogIn(7602), "OrgnisationChart");

            Assert.StartsWith("<div class=\"org-chart\">", html);
            // The login's own node carries the extra org-login class.
            Assert.Contains("<li class=\"org-node org-login\" data-emp-id=\"7602\">", html);
            int[] at = new[] { "7601", "7602", "7603", "7604" }.Select(id => html.IndexOf("data-emp-id=\"" + id + "\"")).ToArray();
            // The nodes appear depth-first from the top of the login's line: 7603, under 7602,
            // comes before 7602's sibling 7604.
            Assert.True(at[0] >= 0 && at[0] < at[1] && at[1] < at[2] && at[2] < at[3], html);
            Assert.DoesNotContain("7605", html);
        }
    }
}
