/*
 * Integration tests that drive the timesheet endpoints of the HR API over HTTP and check both the
 * JSON answers and the rows left in company 010's database. Each test inserts its own pay group,
 * employee and periods through PayGroup, using its own block of ids. It then logs in through
 * Login, which seeds the shared shift, tag and CTC-matrix rows on first use and then resets the
 * roll-up preference. The test posts or gets through Post and Get and reads results back with
 * Value or Number. Dates and times use the packed integer forms built by D and T, which the
 * payroll tables store directly.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    /// <summary>
    /// All tests in this class get the same SiteFixture through the xUnit "site" collection, so
    /// database rows written by one test stay visible to later ones.
    /// </summary>
    [Collection("site")]
    public class TimeSheetTests
    {
        /// <summary>
        /// Company code passed to every SQL call and to the ERP login, so all data lands in the
        /// same company database.
        /// </summary>
        private const string Company = "010";
        /// <summary>
        /// Static, so the shared seed rows in Login are inserted once per test run rather than once
        /// per test instance; xUnit builds a new instance for each test.
        /// </summary>
        private static bool seeded;
        private readonly SiteFixture site;

        public TimeSheetTests(SiteFixture site) => this.site = site;

        /// <summary>A day of 2031 as the payroll packs it.</summary>
        private static long D(int month, int day) => (2031 << 16) | (month << 8) | day;

        /// <summary>
        /// Time of day packed as hour &lt;&lt; 16 with minutes in bits 8 to 15; for example 19:30
        /// is T(19) | (30 &lt;&lt; 8), as the save test checks.
        /// </summary>
        private static long T(int hour) => hour << 16;

        private object Sql(string sql, params object[] args) => site.Sql(Company, sql, args);

        /// <summary>
        /// Converts the first result of the query to an int, for counts and ids; Number below does
        /// the same as a double for hour and day totals.
        /// </summary>
        private int Value(string sql, params object[] args) => Convert.ToInt32(Sql(sql, args));

        private double Number(string sql, params object[] args) => Convert.ToDouble(Sql(sql, args));

        /// <summary>
        /// Logs in user 14000 with the daily/monthly roll-up preference (24/12) as given. Once: shift 14001 (09:00 to
        /// 17:00), the payroll tag (field 14201, ERP module 14301) with its choices (designations 14501 W, 14502 F),
        /// CTC-matrix shift 14701 (tag W, shift 14001) and 14702 (tag F, shift 14002 only).
        /// </summary>
        private HttpClient Login(int rollUp = 1)
        {
            // Skipped after the first login, because inserting the same fixed-id seed rows a
            // second time would duplicate them.
            if (!seeded)
            {
                // The shift times 589824 and 1114112 equal T(9) and T(17). CTC-matrix shift 14702
                // points at shift 14002, which is never assigned to anyone, so tag F gives no
                // overtime later.
                foreach (string sql in new[]
                {
                    "insert into cPay_Shifts (iShiftId, sName, iTimeIn, iTimeOut) values (14001, 'Day', 589824, 1114112)",
                    "insert into cPay_PayrollTags (iSequence, iModuleId, iERPModuleId) values (14001, 14201, 14301)",
                    "insert into cPay_FieldInfo (iFieldId, iTagId) values (14201, 14401)",
                    "insert into cPay_Tags (iTagId, sTableName, sDisplayMember, sValueMember) values (14401, 'mPay_Designation', 'sName', 'iMasterId')",
                    "insert into mPay_Designation (iMasterId, sName) values (14501, 'W'), (14502, 'F')",
                    "insert into cPay_CtcMatrixShift (iCtcMatrixShiftId, dDateofRevision, iShiftId) values (14701, 0, 14001), (14702, 0, 14002)",
                    "insert into cPay_CtcMatrix (iCtcMatrixShiftId, iERPModuleId, sTagValue) values (14701, 14301, '14501'), (14702, 14301, '14502')",
                })
                    Sql(sql);
                // Set only after every seed statement has run, so a failing insert leaves it
                // false.
                seeded = true;
            }
            // Category 24 preference rows are deleted and re-inserted on every login, so each test
            // fixes field 12 to its own rollUp value whatever an earlier test left behind.
            Sql("delete from cPay_PreferenceValue_Details where iCategoryId = 24 and iFieldId in (1, 8, 12); insert into cPay_PreferenceValue_Details (iCategoryId, iFieldId, iValue) values (24, 1, 1), (24, 8, 0), (24, 12, @p0)", rollUp);
            // Returns a new authenticated client for user 14000; the test passes it to every Post
            // and Get that follows.
            return site.ErpClient(Company, 14000, "timesheets", "pw", 4);
        }

        /// <summary>
        /// Pay group payGroup on pay frequency payGroup (periods March, id payGroup + 500, and April, + 501), its tag
        /// set
        /// (the payroll tag) and overtime priority (otType), and its employee, with shift 14001 on the 3rd to 5th of
        /// March.
        /// </summary>
        private void PayGroup(int payGroup, int employee, string otType = "Hourly")
        {
            // Uses the pay group id as its pay frequency, pay tag set and overtime priority ids,
            // so one number links all of them.
            Sql("insert into cPay_PayGroup_Details (iPayGroupId, dDateofRevision, iPayFrequencyId, iPayTagId, iPriorityId) values (@p0, 0, @p0, @p0, @p0)", payGroup);
            Sql("insert into cPay_Priority_OverTime (iPriorityId, iSequence, sType) values (@p0, 1, @p1)", payGroup, otType);
            Sql("insert into cPay_PayTags_Details (iPayTagId, iSequence, iModuleId, iERPModuleId) values (@p0, 1, 14201, 14301)", payGroup);
            // Period ids are payGroup + 500 for March and + 501 for April; for example pay group
            // 14100 gives 14600 and 14601, the ids the tests query by.
            Sql("insert into cuPay_PayFrequencyPeriod_Details (iPayFrequencyPeriodId, iPayFrequencyId, dFromDate, dToDate, sPeriodName) values (@p0, @p1, @p2, @p3, 'March 2031'), (@p4, @p1, @p5, @p6, 'April 2031')",
                payGroup + 500, payGroup, D(3, 1), D(3, 31), payGroup + 501, D(4, 1), D(4, 30));
            // Status 61 is the employee status every test employee gets here.
            Sql("insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus) values (@p0, @p1, @p2, 61)", employee, "E" + employee, "C" + employee);
            Sql("insert into muPay_Employee (iMasterId, iRevisionId, iPayGroup, dLastWorkingDate) values (@p0, 1, @p1, 0)", employee, payGroup);
            // Assigns shift 14001 only on 3, 4 and 5 March; the shift-by-date lookup test reads 5
            // March from these rows.
            foreach (int day in new[] { 3, 4, 5 })
                Sql("insert into tPay_ShiftDailyAssignment_Details (iEmpId, iShiftId, dDateIn) values (@p0, 14001, @p1)", employee, D(3, day));
        }

        private static JToken Post(HttpClient client, string job, JToken body)
        {
            // Blocks on .Result so the helpers stay synchronous; the body is sent as UTF-8 JSON.
            var response = client.PostAsync(job, new StringContent(body.ToString(), Encoding.UTF8, "application/json")).Result;
            // Fails the test on any non-success status and shows the response body as the message,
            // which is usually the server's error text.
            Assert.True(response.IsSuccessStatusCode, response.Content.ReadAsStringAsync().Result);
            return JToken.Parse(response.Content.ReadAsStringAsync().Result);
        }

        private static JToken Get(HttpClient client, string url)
        {
            var response = client.GetAsync(url).Result;
            Assert.True(response.IsSuccessStatusCode, response.Content.ReadAsStringAsync().Result);
            return JToken.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// One swipe row on a single day for shift 14001. Dates are dd-MM-yyyy and times HH:mm, and
        /// the tag list holds one designation id as a string.
        /// </summary>
        private static JObject Row(int employee, string day, string timeIn, string timeOut, string tag) => new JObject
        {
            ["iEmpId"] = employee, ["iShiftId"] = 14001, ["strFromDate"] = day, ["strToDate"] = day, ["sTimeIn"] = timeIn, ["sTimeOut"] = timeOut,
            ["iTagList"] = new JArray(tag),
        };

        /// <summary>
        /// Wraps rows into a card for the March period (payGroup + 500), covering 1 to 31 March.
        /// </summary>
        private static JObject Card(int payGroup, int employee, params JObject[] rows) => new JObject
        {
            ["iEmpId"] = employee, ["iPayCode"] = payGroup, ["iPayFrequencyPeriodId"] = payGroup + 500, ["strFromDate"] = "01-03-2031", ["strToDate"] = "31-03-2031",
            ["swipeCardDetailsList"] = new JArray(rows),
        };

        /// <summary>
        /// Asks TimeSheetCore for the overtime split of one row of employee 14301 on 3 March. The
        /// default 08:00 to 19:30 against the 09:00 to 17:00 shift gives 11.5 hours worked, 8
        /// normal, 1 before and 2.5 after.
        /// </summary>
        private static JToken OT(HttpClient client, string tag, int leaveStatus, string timeIn = "08:00", string timeOut = "19:30") =>
            Post(client, "TimeSheetCore", new JObject
            {
                ["iEmpId"] = 14301, ["iShiftId"] = 14001, ["sFromDate"] = "03-03-2031", ["sTimeIn"] = timeIn, ["sToDate"] = "03-03-2031", ["sTimeOut"] = timeOut,
                ["iTagList"] = new JArray(tag), ["iLeaveStatus"] = leaveStatus,
            });

        /// <summary>
        /// Reads Item1 to Item6 of the answer as doubles, in the order the TimeSheetCore tests list
        /// them.
        /// </summary>
        private static double[] Figures(JToken answer) => Enumerable.Range(1, 6).Select(i => (double)answer["Item" + i]).ToArray();

        [Fact]
        public void TimeSheetGetGivesTheEmployeesSwipesOfThePeriodWithTheirLookups()
        {
            PayGroup(14100, 14101);
            Sql("insert into cPay_AttendanceStatus (iStatusId, sName) values (14001, 'On duty')");
            // Period 14600 is pay group 14100's March period; sDocNo lets the next line find the
            // generated iTransId.
            Sql("insert into tPay_SwipeCard (sDocNo, iSwipeType, iEmpId, iPayCode, iPayFrequencyPeriodId, dFromDate, dToDate) values ('14100', 1, 14101, 14100, 14600, @p0, @p1)", D(3, 1), D(3, 31));
            int card = Value("select iTransId from tPay_SwipeCard where sDocNo = '14100'");
            Sql("insert into tPay_SwipeCard_Details (iSwipeCardId, iEmpId, iShiftId, dDateIn, dTimeIn, dDateOut, dTimeOut, iHiddenStatus) values (@p0, 14101, 14001, @p1, @p2, @p1, @p3, 14001)",
                card, D(3, 4), T(9), T(17));
            // Tags the card's single detail row with designation 14502, found by card id because
            // iBodyId is generated.
            Sql("insert into tPay_SwipeCard_Tags (iBodyId, iPosition, sValue) select iBodyId, 0, '14502' from tPay_SwipeCard_Details where iSwipeCardId = @p0", card);
            var client = Login();

            // Answer items checked below: Item1 is the card, Item4 the tag choices, Item5 the
            // attendance status names, Item6 the shift by date, Item7 the shifts of each
            // CTC-matrix shift, and Rest.Item1 the employee's fields as key-value pairs.
            var answer = Get(client, "TimeSheet?iEmpId=14101&iPayGroupId=14100&iPayFreqId=14600");

            var row = answer["Item1"]["swipeCardDetailsList"].Single();
            Assert.Equal(card, (int)answer["Item1"]["iTransId"]);
            Assert.Equal("C14101", (string)row["sEmpId"]);
            Assert.Equal("04-03-2031", (string)row["strFromDate"]);
            Assert.Equal("14502", (string)row["iTagList"][0]);
            Assert.Equal(14001, (int)row["iHiddenStatus"]);
            Assert.Equal("F", (string)answer["Item4"][0]["14502"]);
            Assert.Equal("On duty", (string)answer["Item5"]["14001"]);
            // 5 March maps to shift 14001 through PayGroup's daily assignment; no swipe exists on
            // that day.
            Assert.Equal(14001, (int)answer["Item6"]["05-03-2031"]);
            // Comes from the seeded CTC-matrix row 14702, which holds only shift 14002.
            Assert.Equal(new[] { 14002 }, answer["Item7"]["14702"].Select(s => (int)s));
            Assert.Equal("C14101", (string)answer["Rest"]["Item1"].Single(p => (string)p["Key"] == "sCode")["Value"]);
        }

        [Fact]
        public void TimeSheetPostListsThePayGroupsPeriodsWithTheirDatesInTheAskedFormat()
        {
            PayGroup(14110, 14111);
            var client = Login();

            // The ids asked for are pay group 14110, whose periods are 14610 and 14611; the dates
            // come back in the requested dd/MM/yyyy pattern.
            var periods = (JArray)Post(client, "TimeSheet", new JObject { ["iFieldid"] = 14110, ["iPayFrequencyid"] = 0, ["sDateFormat"] = "dd/MM/yyyy" });

            Assert.Equal(new[] { 14610, 14611 }, periods.Select(p => (int)p["iPayFrequencyPeriodId"]));
            Assert.Equal("01/04/2031", (string)periods[1]["strFromDate"]);
            Assert.Equal("30/04/2031", (string)periods[1]["strToDate"]);
        }

        [Fact]
        public void TimeSheetDetailsSavesTheCardAndRollsTheDaysIntoTheMonth()
        {
            PayGroup(14120, 14121);
            var client = Login();
            var row = Row(14121, "03-03-2031", "08:00", "19:30", "14501");
            row["DailyInputs"] = new JObject { ["14801"] = 2 };

            // The endpoint answers 1 here; the test with an unknown iSwipeCardId shows it
            // answering 0.
            Assert.Equal(1, (int)Post(client, "TimeSheetDetails", Card(14120, 14121, row, Row(14121, "04-03-2031", "09:00", "17:00", "14502"))));

            int card = Value("select iTransId from tPay_SwipeCard where iEmpId = 14121 and iPayCode = 14120 and iPayFrequencyPeriodId = 14620");
            Assert.Equal(2, Value("select count(*) from tPay_SwipeCard_Details where iSwipeCardId = @p0", card));
            // The saved time-out is stored packed: 19:30 becomes T(19) | (30 << 8).
            Assert.Equal((int)T(19) | (30 << 8), Value("select dTimeOut from tPay_SwipeCard_Details where iSwipeCardId = @p0 and dDateIn = @p1", card, D(3, 3)));
            int daily = Value("select iTransId from tPay_DailyPayroll where iEmpId = 14121 and iPayFrequencyPeriodId = 14620");
            Assert.Equal(2, Value("select count(*) from tPay_DailyPayroll_Details where iTransId = @p0", daily));
            // 3.5 is the overtime of the 08:00 to 19:30 row: 1 hour before the 09:00 start plus
            // 2.5 after the 17:00 end.
            Assert.Equal(3.5, Number("select fOTHours from tPay_DailyPayroll_Details where iTransId = @p0 and dDate = @p1", daily, D(3, 3)));
            // One monthly row per tag combination.
            Assert.Equal(11.5, Number("select fWorkedHours from tPay_MonthlyPayroll where iEmpId = 14121 and iPayFrequencyPeriodId = 14620 and sTags = '14501'"));
            // The 4 March row (tag W is 14501, F is 14502) worked exactly the shift, giving 8
            // hours in its own monthly row.
            Assert.Equal(8, Number("select fWorkedHours from tPay_MonthlyPayroll where iEmpId = 14121 and iPayFrequencyPeriodId = 14620 and sTags = '14502'"));
            // The daily input 2 for component 14801 on 3 March reaches the monthly inputs.
            Assert.Equal(2, Number("select fValue from tPay_MonthlyPayroll_Inputs where iEmpId = 14121 and iComponentId = 14801"));
        }

        [Fact]
        public void TheTimesheetsDatesAreReadBackOnSaveAndASecondSaveReplacesTheDays()
        {
            PayGroup(14130, 14131);
            var client = Login();
            Assert.Equal(1, (int)Post(client, "TimeSheetDetails", Card(14130, 14131, Row(14131, "03-03-2031", "09:00", "17:00", "14501"))));
            // Reads the saved card back so the second save carries its ids. Its dates are reset to
            // the period bounds and the times edited before posting again.
            var sheet = Get(client, "TimeSheet?iEmpId=14131&iPayGroupId=14130&iPayFreqId=14630")["Item1"];

            var row = (JObject)sheet["swipeCardDetailsList"][0];
            row["sTimeIn"] = "09:00";
            row["sTimeOut"] = "18:00";
            sheet["strFromDate"] = "01-03-2031";
            sheet["strToDate"] = "31-03-2031";
            // After saving 09:00 to 18:00 over the first 09:00 to 17:00, the counts and totals
            // below show one detail row and one daily row, and 9 worked hours rather than 8 + 9.
            Assert.Equal(1, (int)Post(client, "TimeSheetDetails", sheet));

            Assert.Equal(1, Value("select count(*) from tPay_SwipeCard_Details d inner join tPay_SwipeCard c on c.iTransId = d.iSwipeCardId where c.iEmpId = 14131"));
            Assert.Equal(1, Value("select count(*) from tPay_DailyPayroll where iEmpId = 14131"));
            Assert.Equal(9, Number("select d.fWorkedHours from tPay_DailyPayroll_Details d inner join tPay_DailyPayroll p on p.iTransId = d.iTransId where p.iEmpId = 14131 and d.dDate = @p0", D(3, 3)));
            Assert.Equal(9, Number("select fWorkedHours from tPay_MonthlyPayroll where iEmpId = 14131 and iPayFrequencyPeriodId = 14630"));
        }

        [Fact]
        public void ACardThatIsNotSavedIsNotRolledUp()
        {
            PayGroup(14180, 14181);
            var client = Login();
            var row = Row(14181, "03-03-2031", "09:00", "17:00", "14501");
            // A card id that matches no saved card; the save then answers 0 and no roll-up rows
            // appear.
            row["iSwipeCardId"] = 14999;

            Assert.Equal(0, (int)Post(client, "TimeSheetDetails", Card(14180, 14181, row)));

            Assert.Equal(0, Value("select count(*) from tPay_DailyPayroll where iEmpId = 14181"));
            Assert.Equal(0, Value("select count(*) from tPay_MonthlyPayroll where iEmpId = 14181"));
        }

        [Fact]
        public void RollUpKeepsNoOvertimeWithoutAnOvertimeTypeCountsLeaveDaysAndNeedsPreference24_12()
        {
            // An empty overtime type gives the pay group's priority no usable kind, so the 3.5
            // extra hours are not kept as overtime.
            PayGroup(14140, 14141, otType: "");
            // One full-day leave on 6 March, a day with no swipe, shows up as one leave day in the
            // roll-up.
            Sql("insert into tPay_LeaveApplication (iEmpId, dFromDate, dToDate, fDuration, iHalfDay) values (14141, @p0, @p0, 1, 0)", D(3, 6));
            var client = Login();

            Assert.Equal(1, (int)Post(client, "TimeSheetDetails", Card(14140, 14141, Row(14141, "03-03-2031", "08:00", "19:30", "14501"))));

            Assert.Equal(0, Number("select sum(fOTHours) from tPay_MonthlyPayroll where iEmpId = 14141"));
            Assert.Equal(11.5, Number("select sum(fWorkedHours) from tPay_MonthlyPayroll where iEmpId = 14141"));
            Assert.Equal(1, Number("select sum(fLeaveDays) from tPay_MonthlyPayroll where iEmpId = 14141"));
            Assert.Equal(1, Number("select sum(fPresentDays) from tPay_MonthlyPayroll where iEmpId = 14141"));

            PayGroup(14150, 14151);
            // With field 12 set to 0 the card is still saved (one tSwipeCard row) but no daily
            // payroll is written.
            Assert.Equal(1, (int)Post(Login(rollUp: 0), "TimeSheetDetails", Card(14150, 14151, Row(14151, "03-03-2031", "08:00", "19:30", "14501"))));
            Assert.Equal(1, Value("select count(*) from tPay_SwipeCard where iEmpId = 14151"));
            Assert.Equal(0, Value("select count(*) from tPay_DailyPayroll where iEmpId = 14151"));
        }

        [Fact]
        public void TimeSheetCoreGivesTheSixOvertimeFiguresOfARow()
        {
            PayGroup(14300, 14301);
            var client = Login();

            // Worked, normal, before the shift, after it, on a day off, beyond half the shift on a half-day holiday.
            Assert.Equal(new[] { 11.5, 8, 1, 2.5, 0, 0 }, Figures(OT(client, "14501", 0)));
        }

        [Fact]
        public void OvertimeFollowsTheCtcMatrixShiftTheLeaveAndTheHoliday()
        {
            PayGroup(14310, 14311);
            var client = Login();

            // Tag F selects CTC-matrix shift 14702, which does not hold the row's shift: no overtime.
            Assert.Equal(new[] { 11.5, 8, 0, 0, 0, 0 }, Figures(OT(client, "14502", 0)));
            // On leave every hour is day-off overtime; on a (half-day) holiday the hours beyond half the shift are.
            Assert.Equal(new[] { 11.5, 0, 0, 0, 11.5, 0 }, Figures(OT(client, "14501", 1)));
            // 09:00 to 15:00 is 6 hours worked. With leave status 3, half the 8-hour shift (4)
            // counts as normal and the remaining 2 as overtime beyond half.
            Assert.Equal(new double[] { 6, 4, 0, 0, 0, 2 }, Figures(OT(client, "14501", 3, "09:00", "15:00")));
        }

        [Fact]
        public void GetEmpGrossAndOtherComponentValueGivesTheSalaryInForceOnTheDate()
        {
            Sql("insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus) values (14401, 'E14401', 'C14401', 61)");
            Sql("insert into cPay_Components (iComponentId, sName, iType) values (14802, 'Basic 14802', 2), (14803, 'HRA 14803', 2), (14804, 'PF 14804', 3)");
            // Basic has revisions on 1 January (1000) and 1 June (1200); on 15 March the January
            // value is in force.
            Sql("insert into tPay_EmployeeSalary (iEmpId, iComponentId, dDateofRevision, fValue) values (14401, 14802, @p0, 1000), (14401, 14803, @p0, 400), (14401, 14804, @p0, 120), (14401, 14802, @p1, 1200)",
                D(1, 1), D(6, 1));
            var client = Login();

            // Employee 14999 has no rows and yields no entry. HRA 14803 is not requested, yet it
            // still counts in the gross.
            var values = (JArray)Post(client, "GetEmpGrossAndOtherComponentValue", new JObject { ["csvEmp"] = "14401,14999", ["csvComponents"] = "14802,14804", ["iDate"] = D(3, 15) });

            var employee = values.Single();
            // 1400 = Basic 1000 + HRA 400; the type 3 component 14804 (120) is not part of it.
            Assert.Equal(1400m, (decimal)employee["fGross"]);
            Assert.Equal(1000m, (decimal)employee["dicComponents"]["14802"]);
            Assert.Equal(120m, (decimal)employee["dicComponents"]["14804"]);
        }

        [Fact]
        public void PayFrequenceyListsTheUnlockedPeriodsAndPayFrequencyUsingPaygroupAPayGroupsPeriods()
        {
            PayGroup(14160, 14161);
            // Locks the April period, which PayFrequencey leaves out but PayFrequencyUsingPaygroup
            // still returns.
            Sql("update cuPay_PayFrequencyPeriod_Details set iLock = 1 where iPayFrequencyPeriodId = 14661");
            var client = Login();

            var unlocked = (JArray)Get(client, "PayFrequencey");
            var ofPayGroup = (JArray)Get(client, "PayFrequencyUsingPaygroup?iPaygroup=14160");

            // PayFrequencey returns every field as a string, including the packed from date.
            Assert.Contains(unlocked, p => (string)p["PayFrequencyPeriodId"] == "14660" && (string)p["PeriodName"] == "March 2031" && (string)p["FromDate"] == D(3, 1).ToString());
            Assert.DoesNotContain(unlocked, p => (string)p["PayFrequencyPeriodId"] == "14661");
            Assert.Equal(new[] { 14660, 14661 }, ofPayGroup.Select(p => (int)p["iPayFrequencyPeriodId"]));
            Assert.Equal(D(4, 30), (long)ofPayGroup[1]["dToDate"]);
        }

        [Fact]
        public void TheReflectionCallReachesThePeriodsOfPayFrequencypd()
        {
            PayGroup(14170, 14171);
            var client = Login();

            // Names the class and method to call by namespace, assembly, class and method name,
            // not by a dedicated route.
            var answer = Get(client, "Transaction?sNamespace=HrmsApi.Models&sAssemblyName=HrmsApi&sClassName=PayFrequencypd&sMethodName=GetPayFrequencyPeriod");

            Assert.Equal(1, (int)answer["status"]);
            // The records map each period's packed from date, as a string key, to its period name.
            Assert.Equal("April 2031", (string)answer["records"][D(4, 1).ToString()]);
        }
    }
}
