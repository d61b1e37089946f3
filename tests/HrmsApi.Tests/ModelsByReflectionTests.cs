/*
 * Tests model methods of HrmsApi.Models by calling them through GET /Transaction, which takes a
 * namespace, an assembly, a class and a method name, plus optional comma-separated text
 * parameters. Each test seeds rows in its own block of ids through the shared fixture's SQL
 * helper. It then calls one or more methods through Call and checks the returned records, either
 * by key or by a single matching row. All calls use the ERP login made in the constructor, except
 * the components test, which logs in to another company.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    /// <summary>
    /// The public methods of the models that take no arguments or only text, called through GET /Transaction by reflection.
    /// </summary>
    [Collection("site")]
    public class ModelsByReflectionTests
    {
        /// <summary>
        /// The fixture is shared by the "site" collection, so one running site and one database
        /// serve every test class in it.
        /// </summary>
        private readonly SiteFixture site;
        private readonly HttpClient client;

        public ModelsByReflectionTests(SiteFixture site)
        {
            this.site = site;
            // Adds ERP user 15301 to company 010 unless it already exists, then logs in. The
            // client keeps the session cookie, and every Call without its own caller goes through
            // it.
            client = site.ErpClient("010", 15301, "models15301", "pw", 1);
        }

        /// <summary>
        /// Builds the query from the class and method names. The csvParams argument is left out of
        /// the URL when it is null, and caller replaces the default client when it is given.
        /// </summary>
        private JToken Call(string className, string methodName, string csvParams = null, HttpClient caller = null)
        {
            // The values are joined into the URL without escaping, so the tests pass only plain
            // text such as "010", "E15352" or "Country15704".
            var json = SiteFixture.Json((caller ?? client).GetAsync("Transaction?sNamespace=HrmsApi.Models&sAssemblyName=HrmsApi&sClassName=" + className
                + "&sMethodName=" + methodName + (csvParams == null ? "" : "&csvParams=" + csvParams)).Result);
            // Any answer whose status is not 1 fails the test before its records are read.
            Assert.Equal(1, (int)json["status"]);
            return json["records"];
        }

        /// <summary>
        /// Always runs against company 010, the company the default client is logged in to.
        /// </summary>
        private void Sql(string sql, params object[] args) => site.Sql("010", sql, args);

        [Fact]
        public void JobRecruitmentListsOpeningsPositionsRoundsRecruitersFieldsAndLanguages()
        {
            // The position id 15312 of the opening matches the position inserted on the next line,
            // and each of these rows uses its own id from the 153xx block.
            Sql("insert into mPay_JobOpening (iJobOpeningId, sName, iPositionId, sLocation, iRequired) values (15311, 'Opening 15311', 15312, 'Chennai', 1)");
            Sql("insert into mPay_Position (iPositionId, sName) values (15312, 'Accountant 15312')");
            Sql("insert into mPay_InterviewRound (iRoundId, sName) values (15313, 'Technical 15313')");
            Sql("insert into mPay_Recruiter (iRecruiterId, sName) values (15314, 'Meena 15314')");
            Sql("insert into cPay_CandidateFields (iFieldId, iDataTypeId, sFieldName, sCaption) values (15315, 0, 'sMobileNo', 'Mobile 15315')");
            Sql("insert into cPay_JobOpeningReportFields (iFieldId, sFieldName, sCaption) values (15316, 'sLocation', 'Location 15316')");
            Sql("insert into cCore_LanguageSupported (iLanguageId, sDescription) values (15317, 'Marathi 15317')");

            // The list methods answer an object that maps ids to names, so a JSON key such as
            // "15311" is the id in text form.
            Assert.Equal("Opening 15311", (string)Call("JobRecruitment", "GetJobOpeningList")["15311"]);
            Assert.Equal("Accountant 15312", (string)Call("JobRecruitment", "GetPositionList")["15312"]);
            Assert.Equal("Technical 15313", (string)Call("JobRecruitment", "GetRoundList")["15313"]);
            Assert.Equal("Meena 15314", (string)Call("JobRecruitment", "GetRecuritmentList")["15314"]);
            // The tuple the model returns serializes as Item1 to Item3: data type id, field name
            // and caption. Both methods that follow are expected to give candidate field 15315 in
            // this shape.
            var field = new JObject { ["Item1"] = 0, ["Item2"] = "sMobileNo", ["Item3"] = "Mobile 15315" };
            Assert.Equal(field, Call("JobRecruitment", "GetFieldsData")["15315"]);
            Assert.Equal(field, Call("JobRecruitment", "GetJobOpeningData")["15315"]);
            // The report fields come back as a two-item tuple holding the field name and the
            // caption.
            Assert.Equal(new JObject { ["Item1"] = "sLocation", ["Item2"] = "Location 15316" }, Call("JobRecruitment", "GetJobOpeningReportFieldsList")["15316"]);
            // The only call in this test that takes a text argument, which is the company code
            // "010".
            Assert.Equal("Marathi 15317", (string)Call("JobRecruitment", "GetLanguagesList", "010")["15317"]);
        }

        [Fact]
        public void MasterTypesListsModulesTheirRenamedLabelsAndTheAssessmentYears()
        {
            Sql("insert into cPay_Modules (iModuleId, sModuleName) values (15321, 'Expense claims 15321')");
            // The label shares module id 15321 with the module on the line before, so the two rows
            // join in GetEachModuleFieldData.
            Sql("insert into cPay_RenameLabels (iModuleId, iFieldId, sFieldName, sCaption) values (15321, 15322, 'sNarration', 'Purpose')");
            Sql("insert into mPay_AssessmentMaster (iMasterId, sName) values (15323, '2024-2025')");

            Assert.Equal("Expense claims 15321", (string)Call("MasterTypes", "GetModuleTypes")["15321"]);
            // GetEachModuleFieldData answers flat rows that join the module name to each renamed
            // label. Single requires exactly one row for module 15321.
            Assert.Equal(new JObject { ["iModuleId"] = 15321, ["sModuleName"] = "Expense claims 15321", ["iFieldId"] = 15322, ["sFieldName"] = "sNarration", ["sCaption"] = "Purpose" },
                Call("MasterTypes", "GetEachModuleFieldData").Single(p => (int)p["iModuleId"] == 15321));
            Assert.Equal("2024-2025", (string)Call("MasterTypes", "GetAssessmentMaster")["15323"]);
        }

        [Fact]
        public void UsersModelGivesTheUsersWithoutTheGroupsAndTheRoles()
        {
            Sql("insert into mSec_Roles (iRoleId, sRoleName) values (15331, 'Approvers 15331')");
            // The group is seeded only so the next assertions can check that it does not appear
            // among the users.
            Sql("insert into mSec_UserGroups (iGroupId, sName) values (15332, 'Group 15332')");

            var records = Call("UsersModel", "GetUsersAndRoles");

            // User 15301, made in the constructor, is listed under its login name.
            Assert.Equal("models15301", (string)records["Users"].Single(p => (int)p["ID"] == 15301)["Name"]);
            Assert.DoesNotContain(records["Users"], p => (string)p["Name"] == "Group 15332");
            Assert.Equal("Approvers 15331", (string)records["Roles"].Single(p => (int)p["ID"] == 15331)["Name"]);
        }

        [Fact]
        public void ProfileModelGroupsTheListScreensByApplicationAndGivesTheCompanyId()
        {
            // Three master types are seeded: two belong to app 15340 (not ERP) and one to app
            // 15349 (ERP), all under module 15340.
            Sql("insert into cCore_MasterTypes (iMasterTypeId, sName) values (15341, 'Cost centre 15341'), (15342, 'Project 15342'), (15343, 'Ledger 15343')");
            Sql("insert into cPay_MasterTypeApps (iMasterTypeId, iModuleId, iAppId, sAppName, bERPModule) values (15341, 15340, 15340, 'Payroll 15340', 0), (15342, 15340, 15340, 'Payroll 15340', 0), (15343, 15340, 15349, 'Finance 15349', 1)");

            // The result is grouped by app: exactly one entry has iTypeId 15340.
            var app = Call("ProfileModel", "GetListMasters").Single(p => (int)p["iTypeId"] == 15340);

            Assert.Equal("Payroll 15340", (string)app["ModuleName"]);
            // Only the two master types of app 15340 are listed, in id order. The property name
            // cutomizationscrrenlst is spelled as the response gives it.
            Assert.Equal(new[] { "Cost centre 15341", "Project 15342" }, app["cutomizationscrrenlst"].Select(p => (string)p["sScreenName"]));
            // GetCompanyId is expected to give 36 for the logged-in company.
            Assert.Equal(36, (int)Call("ProfileModel", "GetCompanyId"));
        }

        [Fact]
        public void FaceIdDetailsGiveTheEmployeeWithOrWithoutAPhoto()
        {
            Sql("insert into mPay_Designation (iMasterId, sName) values (15351, 'Clerk 15351')");
            // Employee 15352 has no photo and 15353 has a three-byte photo, which is passed as @p0
            // so the bytes go in as a binary parameter.
            Sql("insert into mPay_Employee (iMasterId, sName, sCode, iDesignation, iPhoto) values (15352, 'Asha', 'E15352', 15351, null), (15353, 'Ravi', 'E15353', 15351, @p0)", new byte[] { 1, 2, 3 });

            // The text argument is the employee code, and one row comes back for it.
            var without = Call("ReportModel", "GetFaceId_EmpDetails", "E15352").Single();
            // ID holds the master id as text, Value the name, Value1 the designation name, and
            // Value2 stays null when there is no photo.
            Assert.Equal(new object[] { "15352", "Asha", "Clerk 15351", null }, new object[] { (string)without["ID"], (string)without["Value"], (string)without["Value1"], (string)without["Value2"] });
            // The photo bytes come back as a text value in Value2.
            Assert.Equal("AQID", (string)Call("ReportModel", "GetFaceId_EmpDetails", "E15353").Single()["Value2"]);
        }

        [Fact]
        public void PayFrequencyEmpListsTheTimeCards()
        {
            // Dates are packed as year << 16 | month << 8 | day. For example, 2024, 3, 1 gives
            // 132644864 + 768 + 1 = 132645633.
            Sql("insert into tPay_SwipeCard (sDocNo, iSwipeType, iEmpId, iPayCode, iPayFrequencyPeriodId, dFromDate, dToDate) values ('TC15501', 1, 15501, 15502, 15503, @p0, @p1)",
                (2024 << 16) | (3 << 8) | 1, (2024 << 16) | (3 << 8) | 31);

            var card = Call("payFrequencyEmp", "GetTimeCardList").Single(p => (string)p["sDocNo"] == "TC15501");

            // The packed dates come back formatted day-month-year with dashes in strFromDate and
            // strToDate.
            Assert.Equal(new object[] { 1, 15501, 15502, 15503, "01-03-2024", "31-03-2024" },
                new object[] { (int)card["iSwipeType"], (int)card["iEmpId"], (int)card["iPayCode"], (int)card["iPayFrequencyPeriodId"], (string)card["strFromDate"], (string)card["strToDate"] });
        }

        [Fact]
        public void PayFrequencyPeriodsGiveOneNameAStartDate()
        {
            // The day sits in the low byte, so start + 30 on the next line only moves the day from
            // 1 to 31.
            int start = (2026 << 16) | (7 << 8) | 1;
            // Both periods start on the same packed day.
            Sql("insert into cuPay_PayFrequencyPeriod_Details (iPayFrequencyPeriodId, iPayFrequencyId, dFromDate, dToDate, sPeriodName) values (15601, 15601, @p0, @p1, 'Jul 2026'), (15602, 15602, @p0, @p1, 'Jul 2026 B')",
                start, start + 30);

            // The records form an object keyed by the packed start date written as text.
            var periods = (JObject)Call("PayFrequencypd", "GetPayFrequencyPeriod");

            // Only one name is kept for the shared start date, and either period's name may win.
            Assert.Contains((string)periods[start.ToString()], new[] { "Jul 2026", "Jul 2026 B" });
        }

        [Fact]
        public void ComponentsModelExportsTheComponentsWhenNoInputTemplateIsTheDefault()
        {
            // A second company database, kept apart from the 010 data the other tests use.
            const string company = "0MI";
            // ERP user 15701 and its login belong to this company only, and this client is passed
            // as caller to each call below.
            var caller = site.ErpClient(company, 15701, "models15701", "pw", 1);
            site.Sql(company, "insert into cPay_Components (iComponentId, sName, iType) values (15702, 'Overtime 15702', 1), (15705, 'Allowance 15705', 0)");
            // Both templates have bDefault 0, so neither the monthly nor the daily input has a
            // default template.
            site.Sql(company, "insert into cPay_Templates (iType, sName, bDefault) values (1, 'Monthly 15703', 0), (0, 'Daily 15706', 0)");

            // With no default template, both input lists come back empty.
            Assert.Empty(Call("ComponentsModel", "GetDefaultMonthlyInput", null, caller));
            Assert.Empty(Call("ComponentsModel", "GetDefaultDailyInput", null, caller));
            // Saving preferences to a template named after the text argument is expected to answer
            // 0.
            Assert.Equal(0, (int)Call("ComponentsModel", "SavePreferencesDataToTemplate", "Country15704", caller));
        }
    }
}
