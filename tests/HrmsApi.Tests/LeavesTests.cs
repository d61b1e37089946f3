/*
 * Integration tests that drive the leave endpoints of the running site over HTTP, as an ERP user
 * of company 0LV, and check both the JSON answers and the rows left in the company database. Each
 * test first seeds its own pay group, employees and leave components through raw SQL on the shared
 * SiteFixture. Each test uses an id block of its own (11010, 11020, ...), so rows from other tests
 * in the same collection never match its queries. Dates travel as packed integers built by D.
 * Posts go through Post, which fails the test on any HTTP status but 200. The saved rows are then
 * read back with counts or single-value queries.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    /// <summary>
    /// Leave applications, balances, groups, encashment and return from leave, in company 0LV of their own (its
    /// employees stay out of the other tests' lists of company 010). Days are in March and April 2025: 1 March is a
    /// Saturday, and the pay groups here have Saturday and Sunday off.
    /// </summary>
    [Collection("site")]
    public class LeavesTests
    {
        /// <summary>
        /// Every helper and query in this class targets this company code, so all seeded and saved
        /// rows land in its database.
        /// </summary>
        private const string Company = "0LV";
        private readonly SiteFixture site;

        public LeavesTests(SiteFixture site) => this.site = site;

        /// <summary>
        /// Packs a date as the year above bit 16, the month in bits 8 to 15 and the day in the low
        /// 8 bits, the integer form that the date columns and endpoints here take. For example,
        /// D(3, 14) is 2025·65536 + 3·256 + 14 = 132711182. Because month and day each fit in 8
        /// bits, the packed values sort in date order.
        /// </summary>
        private static int D(int month, int day) => (2025 << 16) | (month << 8) | day;

        /// <summary>
        /// Each call builds a fresh client, logged in to 0LV as user 11000 with login name
        /// leave11000.
        /// </summary>
        private HttpClient LoggedIn() => site.ErpClient(Company, 11000, "leave11000", "pw", 1);

        /// <summary>
        /// Pay group id (pay frequency id + 5, leave template id) with Saturday and Sunday off, a holiday on the given
        /// day, and pay periods from the 21st to the 20th (March 2025: 21 February to 20 March) or calendar months.
        /// </summary>
        private void PayGroup(int id, int holiday, bool calendarMonths = true)
        {
            site.Sql(Company, "insert into cPay_PayGroup (iPayGroupId) values (@p0)", id);
            // The revision dated 1 January sets the pay frequency to id + 5 and points the leave
            // template at the same id as the pay group, which is why the tests pass the pay group
            // id as LeaveGroup's template.
            site.Sql(Company, "insert into cPay_PayGroup_Details (iPayGroupId, dDateofRevision, iPayFrequencyId, iLeaveId) values (@p0, @p1, @p2, @p0)", id, D(1, 1), id + 5);
            site.Sql(Company, "insert into cPay_Leave (iTemplateId) values (@p0)", id);
            // The two weekly-off rows, weekdays 1 and 7, give the Saturday-and-Sunday weekend that
            // the class summary describes.
            site.Sql(Company, "insert into cPay_WeeklyOff (iPayGroupId, iWeekDay) values (@p0, 1), (@p0, 7)", id);
            // Exactly one non-optional holiday per pay group; each test places it where its leave
            // ranges cross it.
            site.Sql(Company, "insert into cPay_Holidays (iPayGroupId, dDate, bOptional) values (@p0, @p1, 0)", id, holiday);
            // Either way only two periods exist, with ids id and id + 1, so any date in June falls
            // in no pay period, which the tests use for their no-period cases.
            if (calendarMonths)
                site.Sql(Company, "insert into cuPay_PayFrequencyPeriod_Details (iPayFrequencyPeriodId, iPayFrequencyId, dFromDate, dToDate) values (@p0, @p1, @p2, @p3), (@p4, @p1, @p5, @p6)", id, id + 5, D(3, 1), D(3, 31), id + 1, D(4, 1), D(4, 30));
            else
                site.Sql(Company, "insert into cuPay_PayFrequencyPeriod_Details (iPayFrequencyPeriodId, iPayFrequencyId, dFromDate, dToDate) values (@p0, @p1, @p2, @p3), (@p4, @p1, @p5, @p6)", id, id + 5, D(2, 21), D(3, 20), id + 1, D(3, 21), D(4, 20));
        }

        /// <summary>
        /// Status defaults to 61, which every employee the tests expect to be listed has; 62 is
        /// used for one who must be left out. A revisionDate of 0 means 1 January, joining is
        /// always 1 January, and a lastWorkingDate of 0 is stored as is.
        /// </summary>
        private void Employee(int id, string name, int payGroup, int status = 61, int revisionDate = 0, int lastWorkingDate = 0)
        {
            site.Sql(Company, "insert into mPay_Employee (iMasterId, sName, iEmployeeStatus, iStatus, bGroup) values (@p0, @p1, @p2, 1, 0)", id, name, status);
            site.Sql(Company, "insert into mPay_EmployeeLanguage (iMasterId, iLanguageId, sName) values (@p0, 0, @p1)", id, name);
            site.Sql(Company, "insert into muPay_Employee (iMasterId, iRevisionId, iPayGroup, dLastWorkingDate, iRevisionDate, dDateofJoining) values (@p0, 1, @p1, @p2, @p3, @p4)",
                id, payGroup, lastWorkingDate, revisionDate == 0 ? D(1, 1) : revisionDate, D(1, 1));
        }

        /// <summary>A leave component and its leave group (same id) in the template.</summary>
        private void LeaveGroup(int id, int template, string name, bool exclude, int days, bool encashable = false)
        {
            // Components of type 5 are the leave components; LeaveTypeListsTheLeaveComponents
            // shows that a type-1 component is not listed.
            site.Sql(Company, "insert into cPay_Components (iComponentId, sName, iType) values (@p0, @p1, 5)", id, name);
            // The id serves as both detail id and component id. One flag drives both the
            // weekly-off and the public-holiday exclusion, so an excluding leave skips weekends
            // and holidays alike; days is the total the balance starts from.
            site.Sql(Company, @"insert into cPay_Leave_Details (iLeaveDetailsId, iTemplateId, iComponentId, dDateOfRevision, iExcludeWeeklyOffs, iExcludePublicHolidays, iTotalLeaves, bEncashable)
                values (@p0, @p1, @p0, @p2, @p3, @p3, @p4, @p5)", id, template, D(1, 1), exclude ? 1 : 0, days, encashable);
        }

        private int DocumentNo(int field)
        {
            // Seeds the counter at 100 only when no row for this field exists yet.
            site.Sql(Company, "insert into cPay_DocumentNumber (iTypeId, iFieldId, iNextNo) select 0, @p0, 100 where not exists (select 1 from cPay_DocumentNumber where iFieldId = @p0)", field);
            // Reads the next number without taking it. The shared database may have moved the
            // counter on already, so tests compare against this read value, not 100; a second call
            // after a save shows how many numbers the save used.
            return Convert.ToInt32(site.Sql(Company, "select iNextNo from cPay_DocumentNumber where iTypeId = 0 and iFieldId = @p0", field));
        }

        private static JToken Post(HttpClient client, string path, JObject body)
        {
            // The async calls are waited on with Result.
            var response = client.PostAsync(path, new StringContent(body.ToString(), System.Text.Encoding.UTF8, "application/json")).Result;
            // Every endpoint tested through Post must answer 200 even when it reports an error,
            // since any other status fails the test before the body is read.
            Assert.Equal(System.Net.HttpStatusCode.OK, response.StatusCode);
            return JToken.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// FromDate is sent as the packed D integer in string form, while Date is a fixed ISO date.
        /// Components maps each component id, as a string, to its number of days; the tests expect
        /// the ranges to follow each other in the order listed.
        /// </summary>
        private static JToken LeaveSave(HttpClient client, int employee, int from, JObject components) =>
            Post(client, "LeaveSave", new JObject { ["EmpId"] = employee.ToString(), ["FromDate"] = from.ToString(), ["Date"] = "2025-03-01", ["Components"] = components });

        private long Applications(int employee) =>
            Convert.ToInt64(site.Sql(Company, "select count(*) from tPay_LeaveApplication where iEmpId = @p0", employee));

        /// <summary>
        /// Passes only if exactly one application of that employee and leave type runs exactly
        /// from..to, so a split or shifted range fails.
        /// </summary>
        private void AssertApplied(int employee, int leaveType, int from, int to) =>
            Assert.Equal(1L, Convert.ToInt64(site.Sql(Company, "select count(*) from tPay_LeaveApplication where iEmpId = @p0 and iLeaveType = @p1 and dFromDate = @p2 and dToDate = @p3",
                employee, leaveType, from, to)));

        [Fact]
        public void LeaveSaveSavesOneApplicationPerComponentInConsecutiveRangesSkippingTheDaysTheLeaveExcludes()
        {
            PayGroup(11010, D(3, 14));
            Employee(11010, "Asha Rao", 11010);
            LeaveGroup(11010, 11010, "Casual Leave 11010", exclude: true, days: 10);
            LeaveGroup(11011, 11010, "Sick Leave 11011", exclude: false, days: 10);
            int docNo = DocumentNo(76868);
            var client = LoggedIn();

            // From Thursday 13 March: 3 days of casual leave leave out the holiday on the 14th and the weekend
            // (13, 17, 18); the sick leave that follows counts every day (19 to 22, a Saturday).
            var saved = LeaveSave(client, 11010, D(3, 13), new JObject { ["11010"] = 3, ["11011"] = 4 });

            // Each component answers one item with Item1 1 and an empty Item2; errors instead
            // carry the component id or 0 and a message.
            Assert.Equal(new[] { "1:", "1:" }, saved.Select(p => (int)p["Item1"] + ":" + (string)p["Item2"]));
            AssertApplied(11010, 11010, D(3, 13), D(3, 18));
            AssertApplied(11010, 11011, D(3, 19), D(3, 22));
            // fDuration counts the 3 leave days, not the 6 calendar days from 13 to 18 March.
            Assert.Equal(3.0, Convert.ToDouble(site.Sql(Company, "select fDuration from tPay_LeaveApplication where iEmpId = 11010 and iLeaveType = 11010")));
            // The two applications take consecutive document numbers in component order, and the
            // counter ends two past the value read before.
            Assert.Equal(docNo.ToString(), site.Sql(Company, "select sDocNo from tPay_LeaveApplication where iEmpId = 11010 and iLeaveType = 11010"));
            Assert.Equal((docNo + 1).ToString(), site.Sql(Company, "select sDocNo from tPay_LeaveApplication where iEmpId = 11010 and iLeaveType = 11011"));
            Assert.Equal(docNo + 2, DocumentNo(76868));
        }

        [Fact]
        public void LeaveSaveTakesTheRevisionInForceOnTheFromDateOrTheFirstOne()
        {
            PayGroup(11130, D(3, 14));
            Employee(11130, "Mira Sen", 11130);
            // A second revision from 1 February, the one in force on 17 March.
            site.Sql(Company, "insert into muPay_Employee (iMasterId, iRevisionId, iPayGroup, dLastWorkingDate, iRevisionDate, dDateofJoining) values (11130, 2, 11130, 0, @p0, @p1)", D(2, 1), D(1, 1));
            site.Sql(Company, "insert into mPay_Employee (iMasterId, sName, iEmployeeStatus, iStatus, bGroup) values (11131, 'Joins 11131', 61, 1, 0)");
            // Employee 11131 joins on 19 March and has revisions from 19 and 25 March, so 17 March
            // lies before all of them.
            site.Sql(Company, "insert into muPay_Employee (iMasterId, iRevisionId, iPayGroup, dLastWorkingDate, iRevisionDate, dDateofJoining) values (11131, 1, 11130, 0, @p0, @p0), (11131, 2, 11130, 0, @p1, @p0)", D(3, 19), D(3, 25));
            LeaveGroup(11130, 11130, "Sick Leave 11130", exclude: false, days: 10);
            var client = LoggedIn();

            // One component is sent, so each save answers exactly one item.
            Assert.Single(LeaveSave(client, 11130, D(3, 17), new JObject { ["11130"] = 1 }));
            Assert.Single(LeaveSave(client, 11131, D(3, 17), new JObject { ["11130"] = 1 }));

            Assert.Equal(1L, Applications(11130));
            AssertApplied(11130, 11130, D(3, 17), D(3, 17));
            // Before the first revision, the leave starts on the joining day of the first one.
            Assert.Equal(1L, Applications(11131));
            AssertApplied(11131, 11130, D(3, 19), D(3, 19));
        }

        [Fact]
        public void LeaveSaveStepsRangesOverAMonthEndInsideThePayPeriod()
        {
            // Pay periods run 21 February to 20 March and 21 March to 20 April, so 28 March to 3
            // April lies inside one period although it crosses a month end; the holiday is 2
            // April.
            PayGroup(11020, D(4, 2), calendarMonths: false);
            Employee(11020, "Ravi Iyer", 11020);
            LeaveGroup(11020, 11020, "Casual Leave 11020", exclude: true, days: 10);
            LeaveGroup(11021, 11020, "Sick Leave 11021", exclude: false, days: 10);
            var client = LoggedIn();

            // Friday 28 March, Monday 31 March and Tuesday 1 April; the sick leave starts on Wednesday 2 April.
            var saved = LeaveSave(client, 11020, D(3, 28), new JObject { ["11020"] = 3, ["11021"] = 2 });

            Assert.Equal(2, saved.Count());
            // Casual leave skips the weekend of 29 and 30 March. Sick leave excludes nothing, so
            // it takes the holiday on 2 April and then 3 April.
            AssertApplied(11020, 11020, D(3, 28), D(4, 1));
            AssertApplied(11020, 11021, D(4, 2), D(4, 3));
        }

        [Fact]
        public void LeaveSaveRefusesARequestOverTheBalanceOrOnDatesAlreadyAppliedAndSavesNothing()
        {
            PayGroup(11030, D(3, 14));
            Employee(11030, "Meena Das", 11030);
            Employee(11031, "Omar Ali", 11030);
            LeaveGroup(11030, 11030, "Casual Leave 11030", exclude: false, days: 2);
            LeaveGroup(11031, 11030, "Sick Leave 11031", exclude: false, days: 5);
            // An existing sick-leave day on Thursday 6 March, inside the 4 to 6 March range that
            // is requested below.
            site.Sql(Company, "insert into tPay_LeaveApplication (iEmpId, dFromDate, dToDate, fDuration, iLeaveType) values (11031, @p0, @p0, 1, 11031)", D(3, 6));
            var client = LoggedIn();

            // Casual leave allows 2 days, so asking 3 fails the whole request. The valid
            // sick-leave day sent with it is not saved either, as the count of 0 below shows.
            var overBalance = LeaveSave(client, 11030, D(3, 3), new JObject { ["11030"] = 3, ["11031"] = 1 });
            var applied = LeaveSave(client, 11031, D(3, 4), new JObject { ["11031"] = 3 });

            Assert.Equal(11030, (int)overBalance.Single()["Item1"]);
            Assert.Equal(" can not be more than 2", (string)overBalance.Single()["Item2"]);
            Assert.Equal(0L, Applications(11030));
            Assert.Equal(11031, (int)applied.Single()["Item1"]);
            Assert.Equal("Employee has leaves on selected month so Leaves Import is Not Allowed For this month", (string)applied.Single()["Item2"]);
            // Only the pre-seeded application remains; the overlapping request added nothing.
            Assert.Equal(1L, Applications(11031));

            // A from date in no pay period of the employee fails, and says so.
            var noPeriod = LeaveSave(client, 11030, D(6, 2), new JObject { ["11030"] = 1 });
            // Item1 is 0 because this error is tied to no component.
            Assert.Equal(0, (int)noPeriod.Single()["Item1"]);
            Assert.NotEmpty((string)noPeriod.Single()["Item2"]);
            Assert.Equal(0L, Applications(11030));
        }

        [Fact]
        public void LeaveEncashListsTheEncashableLeavesWithABalanceWithTheDocumentNumberAndThePayPeriod()
        {
            PayGroup(11040, D(3, 14));
            Employee(11040, "Lata Shah", 11040);
            LeaveGroup(11040, 11040, "Earned Leave 11040", exclude: false, days: 10, encashable: true);
            LeaveGroup(11041, 11040, "Sick Leave 11041", exclude: false, days: 10);
            LeaveGroup(11042, 11040, "Comp Off 11042", exclude: false, days: 1, encashable: true);
            // One day of comp off taken brings its one-day balance to zero, which keeps it out of
            // the list; sick leave has a balance but is not encashable.
            site.Sql(Company, "insert into tPay_LeaveApplication (iEmpId, dFromDate, dToDate, fDuration, iLeaveType) values (11040, @p0, @p0, 1, 11042)", D(3, 3));
            int docNo = DocumentNo(76869);

            var json = Post(LoggedIn(), "LeaveEncash", new JObject { ["EmpId"] = "11040", ["Date"] = "2025-03-20", ["PaymentType"] = "1" });

            Assert.Equal(new JObject { ["11040"] = "Earned Leave 11040" }, json["dictLeaveEncash_DetailsView"]);
            Assert.Equal(docNo.ToString(), (string)json["sDocNo"]);
            // PaymentMonth is the pay period id: 20 March falls in the calendar-month period with
            // id 11040.
            Assert.Equal(11040, (int)json["PaymentMonth"]);

            // A date in no pay period answers nothing, not a document number without a pay period.
            var noPeriod = Post(LoggedIn(), "LeaveEncash", new JObject { ["EmpId"] = "11040", ["Date"] = "2025-06-20", ["PaymentType"] = "1" });
            Assert.Equal(JTokenType.Null, noPeriod["sDocNo"].Type);
        }

        [Fact]
        public void SaveLeaveEncashmentAnswersEachErrorThenSavesOncePerPayPeriod()
        {
            PayGroup(11050, D(3, 14));
            Employee(11050, "Tara Nair", 11050);
            LeaveGroup(11050, 11050, "Earned Leave 11050", exclude: false, days: 4, encashable: true);
            LeaveGroup(11051, 11050, "Comp Off 11051", exclude: false, days: 1, encashable: true);
            // Read before any save; the one successful save below should move it on by one.
            int docNo = DocumentNo(76869);
            var client = LoggedIn();
            // Days to encash per component id, as strings, together with the pay period and
            // document number that LeaveEncash would answer.
            JObject Body(string earned, string compOff) => new JObject
            {
                ["EmpId"] = "11050", ["Date"] = "2025-03-20", ["PaymentType"] = "1", ["PaymentMonth"] = 11050, ["sDocNo"] = docNo.ToString(),
                ["dictLeaveEncash_DetailsView"] = new JObject { ["11050"] = earned, ["11051"] = compOff }
            };

            // Four posts in order on one client: two refused requests, one saved request and a
            // repeat for the same pay period.
            var errors = Post(client, "SaveLeaveEncashment", Body("5", "-1"));
            var malformed = Post(client, "SaveLeaveEncashment", Body("five", ""));
            var saved = Post(client, "SaveLeaveEncashment", Body("3", ""));
            var again = Post(client, "SaveLeaveEncashment", Body("1", ""));

            // Each bad component gets its own numbered entry, and the over-balance message quotes
            // the balance of 4.
            Assert.Equal(new JObject
            {
                ["0"] = "Earned Leave 11050: the days to encash can not be more than the balance of 4",
                ["1"] = "Comp Off 11051: the days to encash can not be negative"
            }, errors);
            // A non-numeric value is refused with a message too.
            Assert.NotEmpty((string)malformed["0"]);
            // Success answers key "1" with an empty message. The empty comp-off value adds no
            // detail row, which the count of 1 below confirms.
            Assert.Equal(new JObject { ["1"] = "" }, saved);
            var id = site.Sql(Company, "select iTransId from tPay_LeaveEncashment where iEmpId = 11050 and iPayFrequencyPeriodId = 11050");
            Assert.Equal(3.0, Convert.ToDouble(site.Sql(Company, "select fEncash from tPay_LeaveEncashment_Details where iTransId = @p0 and iLeaveType = 11050", id)));
            Assert.Equal(1L, Convert.ToInt64(site.Sql(Company, "select count(*) from tPay_LeaveEncashment_Details where iTransId = @p0", id)));
            Assert.Equal(docNo + 1, DocumentNo(76869));
            // A second encashment in the same pay period is refused, even for a smaller amount.
            Assert.Equal("Leave already encashed in this pay period", (string)again["0"]);
        }

        [Fact]
        public void LeaveGroupLoadAnswersTheLeaveGroupsOfTheLeaveTypeWithTheBalance()
        {
            PayGroup(11060, D(3, 14));
            Employee(11060, "Kiran Rao", 11060);
            LeaveGroup(11060, 11060, "Casual Leave 11060", exclude: true, days: 8);
            // Duration 2.5 over 3 to 5 March: the balance of 5.5 is 8 minus fDuration, not 8 minus
            // the three calendar days.
            site.Sql(Company, "insert into tPay_LeaveApplication (iEmpId, dFromDate, dToDate, fDuration, iLeaveType) values (11060, @p0, @p1, 2.5, 11060)", D(3, 3), D(3, 5));

            var json = Post(LoggedIn(), "LeaveGroupLoad", new JObject { ["iEmpId"] = 11060, ["iLeaveType"] = 11060, ["dDate"] = D(3, 20) });

            Assert.Equal(1, (int)json["status"]);
            var group = json["records"].Single();
            Assert.Equal(11060, (int)group["iGroupId"]);
            // exclude: true set this flag in LeaveGroup.
            Assert.True((bool)group["bExcludeWeeklyOffs"]);
            Assert.Equal(5.5, (double)group["fBalance"]);
        }

        [Fact]
        public void LeaveReturnCountsTheWorkingDaysLateFromTheFirstWorkingDayAfterTheLeave()
        {
            PayGroup(11070, D(3, 17));
            Employee(11070, "Nisha Pal", 11070);
            // The application has no leave type; scope_identity in the same batch returns its new
            // id.
            var leave = site.Sql(Company, "insert into tPay_LeaveApplication (iEmpId, dFromDate, dToDate, fDuration) values (11070, @p0, @p1, 3); select scope_identity()", D(3, 12), D(3, 14));
            var client = LoggedIn();

            // Due back on Tuesday 18 March (after the weekend and the holiday on Monday 17); back on Monday 24.
            var late = Post(client, "LeaveReturn", new JObject { ["iLeaveApplicationId"] = Convert.ToInt32(leave), ["dReturnDate"] = D(3, 24) });
            var missing = Post(client, "LeaveReturn", new JObject { ["iLeaveApplicationId"] = 11999, ["dReturnDate"] = D(3, 24) });

            Assert.Equal(D(3, 18), (int)late["records"]["dExpectedReturnDate"]);
            // Late days count the working days from 18 March up to the day before the return: 18
            // to 21 March makes four, and the weekend of 22 and 23 March is not counted.
            Assert.Equal(4, (int)late["records"]["iLateDays"]);
            Assert.Equal(0, (int)missing["status"]);
            Assert.Equal("There is no leave application 11999", (string)missing["errors"][0]["message"]);
        }

        [Fact]
        public void LeaveTypeListsTheLeaveComponents()
        {
            LeaveGroup(11080, 11080, "Maternity Leave 11080", exclude: false, days: 90);
            // A component of type 1 in the same table, which must not appear in the answer.
            site.Sql(Company, "insert into cPay_Components (iComponentId, sName, iType) values (11081, 'Basic 11081', 1)");

            var json = SiteFixture.Json(LoggedIn().GetAsync("LeaveType").Result);

            Assert.Equal("Maternity Leave 11080", (string)json["11080"]);
            Assert.Null(json["11081"]);
        }

        [Fact]
        public void LeavesListsTheActiveEmployeesOnTheDateWithTheirLastWorkingDate()
        {
            // Seeds list row 62 only when it is missing, so repeated inserts do not duplicate it.
            site.Sql(Company, "insert into tPay_ListMaster (iTransId, iTypeId, iReferenceValue) select 62, 9074, 62 where not exists (select 1 from tPay_ListMaster where iTransId = 62)");
            // All three share pay group 11090, which is never seeded. On 10 March only this
            // employee should be listed: the one with status 62 and the one whose revision starts
            // on 1 April drop out.
            Employee(11090, "Active 11090", 11090, lastWorkingDate: D(6, 30));
            Employee(11091, "Resigned 11091", 11090, status: 62);
            Employee(11092, "Joins Later 11092", 11090, revisionDate: D(4, 1));

            var json = Post(LoggedIn(), "Leaves", new JObject { ["Date"] = "2025-03-10" });

            // Other employees of the company come back too, so the check looks only at ids 11090
            // to 11092.
            var employee = Assert.Single(json, e => (int)e["EmpId"] >= 11090 && (int)e["EmpId"] <= 11092);
            Assert.Equal("Active 11090", (string)employee["Employeename"]);
            // LastWorkingDate comes back as the packed integer in string form.
            Assert.Equal(D(6, 30).ToString(), (string)employee["LastWorkingDate"]);
        }

        [Fact]
        public void GetLeaveGroupListsTheGroupsOfTheEmployeesLeaveType()
        {
            PayGroup(11100, D(3, 14));
            Employee(11100, "Dev Roy", 11100);
            LeaveGroup(11100, 11100, "Casual Leave 11100", exclude: false, days: 5);
            LeaveGroup(11101, 11100, "Sick Leave 11101", exclude: false, days: 5);

            // Both components belong to the same template; the answer holds only the one named as
            // LeaveType.
            var json = Post(LoggedIn(), "GetLeaveGroup", new JObject { ["EmpId"] = "11100", ["LeaveType"] = "11101", ["FromDate"] = D(3, 3).ToString() });

            Assert.Equal(new JObject { ["11101"] = "Sick Leave 11101" }, json);
        }

        [Fact]
        public void SubEmployeeListsTheOtherEmployeesOnTheDate()
        {
            Employee(11110, "Applicant 11110", 11110);
            Employee(11111, "Colleague 11111", 11110);
            // This revision starts on 1 April, after the 3 March from date.
            Employee(11112, "Joins Later 11112", 11110, revisionDate: D(4, 1));

            var json = (JObject)Post(LoggedIn(), "SubEmployee", new JObject { ["EmpId"] = "11110", ["FromDate"] = D(3, 3).ToString() });

            // The answer also holds other employees. Filtering the names to 11110 to 11112 leaves
            // only the colleague, so the applicant and the later joiner are both absent.
            Assert.Equal(new[] { "11111" }, json.Properties().Select(p => p.Name).Where(p => string.CompareOrdinal(p, "11110") >= 0 && string.CompareOrdinal(p, "11112") <= 0));
            Assert.Equal("Colleague 11111", (string)json["11111"]);
        }

        [Fact]
        public void PayGroupIdUsingEmpIdAnswersTheEmployeesPayGroup()
        {
            // No pay group 11125 is seeded; the answer comes from the employee's revision row
            // alone.
            Employee(11120, "Sam Paul", 11125);

            Assert.Equal(11125, (int)Post(LoggedIn(), "PayGroupIdUsingEmpId", new JObject { ["iEmpId"] = 11120 }));
        }
    }
}
