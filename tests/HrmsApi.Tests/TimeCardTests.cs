/*
 * Tests the time-card import. POST TimeCardValidate answers one message per record, empty when the
 * record is fine, keyed by position. POST TimeCardSave stores swipe cards and answers a number.
 * Login sets the entry type as preference 24/1 before signing in. The tests cover type 0 (one card
 * per employee and day), 1 (one card per employee of a pay group), 2 (one card per day of a pay
 * group) and 3 (one card per pay period of a pay group). PayGroup seeds the pay group, its
 * periods, its employees and their shifts, so a row is valid only on a day with a shift inside a
 * period of its pay frequency.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class TimeCardTests
    {
        /// <summary>
        /// All helpers default to company 010. Only the numbering test uses another database.
        /// </summary>
        private const string Company = "010";
        /// <summary>
        /// The message expected when the employee has no shift on a row's date.
        /// </summary>
        private const string ShiftMessage = "Shift is not assigned for this date";
        private readonly SiteFixture site;

        public TimeCardTests(SiteFixture site) => this.site = site;

        /// <summary>A day of 2024 as the payroll packs it.</summary>
        private static long D(int month, int day) => (2024 << 16) | (month << 8) | day;

        /// <summary>Logs in a client with the time-card entry type (preference 24/1) set.</summary>
        private HttpClient Login(int entryType, string company = Company)
        {
            // The old values are deleted before the insert, so one value of each preference
            // remains. Tests in the "site" collection run one after another, so the type set here
            // holds for the posts that follow.
            site.Sql(company, "delete from cPay_PreferenceValue_Details where iCategoryId = 24 and iFieldId in (1, 8); insert into cPay_PreferenceValue_Details (iCategoryId, iFieldId, iValue) values (24, 1, @p0), (24, 8, 0)", entryType);
            // ERP user 13000 is added only once, and every test then logs in as it.
            return site.ErpClient(company, 13000, "timecards", "pw", 4);
        }

        /// <summary>
        /// Pay group payGroup on pay frequency payGroup (periods March, id payGroup + 500, and April, + 501, unless
        /// withoutPeriods), its employees, and a shift for each of them on the given days.
        /// </summary>
        private void PayGroup(int payGroup, int[] employees, long[] shiftDays, bool withoutPeriods = false, string company = Company)
        {
            // The pay group id is also used as its pay frequency id and its pay tag id, so one
            // number links all three.
            site.Sql(company, "insert into cPay_PayGroup_Details (iPayGroupId, dDateofRevision, iPayFrequencyId, iPayTagId) values (@p0, 0, @p0, @p0)", payGroup);
            if (!withoutPeriods)
                site.Sql(company, "insert into cuPay_PayFrequencyPeriod_Details (iPayFrequencyPeriodId, iPayFrequencyId, dFromDate, dToDate) values (@p0, @p1, @p2, @p3), (@p4, @p1, @p5, @p6)",
                    payGroup + 500, payGroup, D(3, 1), D(3, 31), payGroup + 501, D(4, 1), D(4, 30));
            foreach (int employee in employees)
            {
                site.Sql(company, "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus) values (@p0, @p1, @p1, 61)", employee, "E" + employee);
                // Revision 1 puts the employee in the pay group. dLastWorkingDate 0 means no last
                // day is set.
                site.Sql(company, "insert into muPay_Employee (iMasterId, iRevisionId, iPayGroup, dLastWorkingDate) values (@p0, 1, @p1, 0)", employee, payGroup);
                Shift(employee, shiftDays, company);
            }
        }

        private void Shift(int employee, long[] days, string company = Company)
        {
            foreach (long day in days)
                site.Sql(company, "insert into tPay_ShiftDailyAssignment_Details (iEmpId, iShiftId, dDateIn) values (@p0, 5, @p1)", employee, day);
        }

        /// <summary>
        /// Each row runs from 900 to timeOut on a single day. TagList stays null when no tags are
        /// given, so default tags can apply.
        /// </summary>
        private static JObject Row(int employee, long day, int timeOut = 1800, params string[] tags) => new JObject
        {
            ["iEmpId"] = employee, ["iDateIn"] = day, ["iDateOut"] = day, ["iTimeIn"] = 900, ["iTimeOut"] = timeOut, ["iSwipecodeId"] = 1,
            ["TagList"] = tags.Length == 0 ? null : new JArray(tags),
        };

        private static JToken Post(HttpClient client, string job, params JObject[] rows)
        {
            var response = client.PostAsync(job, new StringContent(new JArray(rows).ToString(), Encoding.UTF8, "application/json")).Result;
            // On a failure, the response body becomes the assertion message.
            Assert.True(response.IsSuccessStatusCode, response.Content.ReadAsStringAsync().Result);
            // The answer is either a number (save) or an object of messages (validate).
            return JToken.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// The message keys are record positions written as text. They are sorted as numbers, so
        /// "10" comes after "9".
        /// </summary>
        private static string[] Messages(JToken answer) => ((JObject)answer).Properties().OrderBy(p => int.Parse(p.Name)).Select(p => (string)p.Value).ToArray();

        private int Value(string sql, params object[] args) => Convert.ToInt32(site.Sql(Company, sql, args));

        /// <summary>
        /// Cards are counted by iPayCode, which holds the pay group id.
        /// </summary>
        private int Cards(int payGroup) => Value("select count(*) from tPay_SwipeCard where iPayCode = @p0", payGroup);

        [Fact]
        public void TimeCardValidateGivesOneMessagePerRecord()
        {
            PayGroup(13110, new[] { 13111 }, new[] { D(3, 1), D(3, 2) });
            PayGroup(13115, new[] { 13116 }, new[] { D(3, 1) });
            // Pay group 13120 has no periods, so its row is expected to fail on the pay frequency.
            PayGroup(13120, new[] { 13121 }, new[] { D(3, 1) }, withoutPeriods: true);
            // A holiday and a leave do not make a swipe with a shift wrong.
            site.Sql(Company, "insert into cPay_Holidays (iPayGroupId, dDate, bOptional) values (13110, @p0, 0)", D(3, 1));
            site.Sql(Company, "insert into tPay_LeaveApplication (iEmpId, dFromDate, dToDate, fDuration, iHalfDay) values (13111, @p0, @p0, 1, 0)", D(3, 2));
            var client = Login(0);

            // Five rows, so five messages in row order.
            var answer = Post(client, "TimeCardValidate", Row(13111, D(3, 1)), Row(13111, D(3, 2)), Row(13116, D(3, 1)), Row(13116, D(3, 2)), Row(13121, D(3, 1)));

            // The fourth row has no shift on the 2nd. The fifth falls in no period of its pay
            // frequency. The spelling "availble" is the one the site sends.
            Assert.Equal(new[] { "", "", "", ShiftMessage, "Pay frequency not availble or not assigned to the paygroup for respective employee" }, Messages(answer));
        }

        [Fact]
        public void TimeCardSaveSavesOneCardPerEmployeeDayAndReplacesThemOnTheNextImport()
        {
            PayGroup(13130, new[] { 13131 }, new[] { D(3, 1), D(3, 2) });
            PayGroup(13140, new[] { 13141 }, new[] { D(3, 1) });
            // Card numbers for field 77443 are set to start at 700.
            site.Sql(Company, "delete from cPay_DocumentNumber where iFieldId = 77443; insert into cPay_DocumentNumber (iTypeId, iFieldId, iNextNo) values (0, 77443, 700)");
            var client = Login(0);

            // Three employee-days give three cards. The first row carries tags 7 and 8.
            Assert.Equal(3, (int)Post(client, "TimeCardSave", Row(13131, D(3, 1), 1800, "7", "8"), Row(13131, D(3, 2)), Row(13141, D(3, 1))));

            // Two pay groups: each card is saved once.
            Assert.Equal(2, Cards(13130));
            Assert.Equal(1, Cards(13140));
            // The first row's card takes the first number, 700.
            Assert.Equal("700", (string)site.Sql(Company, "select sDocNo from tPay_SwipeCard where iEmpId = 13131 and dFromDate = @p0", D(3, 1)));
            // Period 13630 is 13130 + 500, the March period of pay group 13130.
            int card = Value("select iTransId from tPay_SwipeCard where iEmpId = 13131 and dFromDate = @p0 and iPayFrequencyPeriodId = 13630", D(3, 1));
            Assert.Equal(1800, Value("select dTimeOut from tPay_SwipeCard_Details where iSwipeCardId = @p0 and iEmpId = 13131 and iShiftId = 5", card));
            // Tag positions start at 0, so position 1 holds "8", the second tag of the row.
            Assert.Equal("8", (string)site.Sql(Company, "select t.sValue from tPay_SwipeCard_Tags t inner join tPay_SwipeCard_Details d on d.iBodyId = t.iBodyId where d.iSwipeCardId = @p0 and t.iPosition = 1", card));
            // The three cards used 700, 701 and 702, so 703 is the next number.
            Assert.Equal(703, Value("select iNextNo from cPay_DocumentNumber where iFieldId = 77443"));

            // A new import of the same employee-day replaces the stored card instead of adding a
            // third one.
            Assert.Equal(1, (int)Post(client, "TimeCardSave", Row(13131, D(3, 1), 2000)));

            Assert.Equal(2, Cards(13130));
            Assert.Equal(2000, Value("select d.dTimeOut from tPay_SwipeCard_Details d inner join tPay_SwipeCard c on c.iTransId = d.iSwipeCardId where c.iEmpId = 13131 and c.dFromDate = @p0", D(3, 1)));
        }

        [Fact]
        public void EmployeeDayCardsStopAtTheEndOfThePayPeriod()
        {
            // The shifts straddle the end of the March period.
            PayGroup(13150, new[] { 13151 }, new[] { D(3, 31), D(4, 1) });
            var client = Login(0);

            // Only one message comes back, and only one card is saved. The employee's rows stop at
            // the end of the March period, so the April row is left out.
            Assert.Equal(new[] { "" }, Messages(Post(client, "TimeCardValidate", Row(13151, D(3, 31)), Row(13151, D(4, 1)))));
            Assert.Equal(1, (int)Post(client, "TimeCardSave", Row(13151, D(3, 31)), Row(13151, D(4, 1))));

            // D(3, 31) is 132644864 + 768 + 31 = 132645663, and the card sits in period 13650.
            Assert.Equal(D(3, 31), Value("select dFromDate from tPay_SwipeCard where iPayCode = 13150 and iPayFrequencyPeriodId = 13650"));
            Assert.Equal(1, Cards(13150));
        }

        [Fact]
        public void EachEmployeeIsClippedToItsPayPeriodFromTheWholeImport()
        {
            // 13191's pay group has a March period, 13196's only an April one.
            PayGroup(13190, new[] { 13191 }, new[] { D(3, 31) });
            // Pay group 13195 has only the April period 13696, added on the next line.
            PayGroup(13195, new[] { 13196 }, new[] { D(4, 1) }, withoutPeriods: true);
            site.Sql(Company, "insert into cuPay_PayFrequencyPeriod_Details (iPayFrequencyPeriodId, iPayFrequencyId, dFromDate, dToDate) values (13696, 13195, @p0, @p1)", D(4, 1), D(4, 30));
            var client = Login(0);

            // Each employee is clipped to its own period, so the March period of 13191 does not
            // cut off 13196's April row.
            Assert.Equal(new[] { "", "" }, Messages(Post(client, "TimeCardValidate", Row(13191, D(3, 31)), Row(13196, D(4, 1)))));
            Assert.Equal(2, (int)Post(client, "TimeCardSave", Row(13191, D(3, 31)), Row(13196, D(4, 1))));

            Assert.Equal(D(4, 1), Value("select dFromDate from tPay_SwipeCard where iPayCode = 13195 and iPayFrequencyPeriodId = 13696"));
        }

        [Fact]
        public void EmployeeDayCardsReplaceOnlyTheImportedDays()
        {
            PayGroup(13220, new[] { 13221, 13222 }, new[] { D(3, 5), D(3, 6) });
            var client = Login(0);
            // The first import stores 13221 on the 6th and 13222 on the 5th.
            Assert.Equal(2, (int)Post(client, "TimeCardSave", Row(13221, D(3, 6)), Row(13222, D(3, 5))));

            // The second import swaps the days, so it replaces nothing stored and adds two more
            // cards.
            Assert.Equal(2, (int)Post(client, "TimeCardSave", Row(13221, D(3, 5)), Row(13222, D(3, 6))));

            Assert.Equal(4, Cards(13220));
        }

        [Fact]
        public void ANewDatabaseNumbersItsCardsOneByOne()
        {
            // In company 019, no start number is seeded, so cards are numbered from 1.
            const string company = "019";
            PayGroup(13230, new[] { 13231 }, new[] { D(3, 1), D(3, 2), D(3, 3) }, company: company);
            var client = Login(0, company);

            Assert.Equal(2, (int)Post(client, "TimeCardSave", Row(13231, D(3, 1)), Row(13231, D(3, 2))));
            Assert.Equal(1, (int)Post(client, "TimeCardSave", Row(13231, D(3, 3))));

            // The third card saved across the two imports is numbered "3".
            Assert.Equal("3", (string)site.Sql(company, "select sDocNo from tPay_SwipeCard where dFromDate = @p0", D(3, 3)));
        }

        [Fact]
        public void EmployeeCardsOfAPayGroupMergeWithTheStoredOnesAndTakeTheDefaultTags()
        {
            PayGroup(13160, new[] { 13161, 13162 }, new[] { D(3, 1), D(3, 2), D(3, 3) });
            // Pay tag 13160 has two tags, in sequence 1 and 2, on modules 1 and 2.
            site.Sql(Company, "insert into cPay_PayTags_Details (iPayTagId, iSequence, iModuleId, iERPModuleId) values (13160, 1, 1, 11), (13160, 2, 2, 12)");
            // Only employee 13161 has a default value, "41" for module 1. It has no value for
            // module 2.
            site.Sql(Company, "insert into mPay_EmployeeTags (iMasterId, iModuleId, dDateofRevision, sValue) values (13161, 1, 0, '41')");
            var client = Login(1);

            // With type 1, three rows give two cards, one per employee.
            Assert.Equal(2, (int)Post(client, "TimeCardSave", Row(13161, D(3, 1)), Row(13161, D(3, 2)), Row(13162, D(3, 1), 1800, "5", "6")));

            int card = Value("select iTransId from tPay_SwipeCard where iEmpId = 13161 and iPayCode = 13160");
            // The card of 13161 holds one detail per imported day.
            Assert.Equal(2, Value("select count(*) from tPay_SwipeCard_Details where iSwipeCardId = @p0", card));
            Assert.Equal("41", (string)site.Sql(Company, "select t.sValue from tPay_SwipeCard_Tags t inner join tPay_SwipeCard_Details d on d.iBodyId = t.iBodyId where d.iSwipeCardId = @p0 and d.dDateIn = @p1 and t.iPosition = 0", card, D(3, 1)));
            // The untagged row takes "41" from the employee's defaults at position 0, and "0"
            // where no default exists.
            Assert.Equal("0", (string)site.Sql(Company, "select t.sValue from tPay_SwipeCard_Tags t inner join tPay_SwipeCard_Details d on d.iBodyId = t.iBodyId where d.iSwipeCardId = @p0 and d.dDateIn = @p1 and t.iPosition = 1", card, D(3, 1)));

            // The second import updates the 2nd of March and adds the 3rd; the 1st stays.
            Assert.Equal(2, (int)Post(client, "TimeCardSave", Row(13161, D(3, 2), 2000, "1", "2"), Row(13161, D(3, 3), 1800, "1", "2")));

            // Still one card per employee, and the stored card is merged rather than replaced.
            Assert.Equal(2, Cards(13160));
            Assert.Equal(3, Value("select count(*) from tPay_SwipeCard_Details where iSwipeCardId = @p0", card));
            Assert.Equal(2000, Value("select dTimeOut from tPay_SwipeCard_Details where iSwipeCardId = @p0 and dDateIn = @p1", card, D(3, 2)));
            // The card's range grows to the 3rd while its start stays on the 1st.
            Assert.Equal(D(3, 3), Value("select dToDate from tPay_SwipeCard where iTransId = @p0", card));
            Assert.Equal(D(3, 1), Value("select dFromDate from tPay_SwipeCard where iTransId = @p0", card));
        }

        [Fact]
        public void EmployeeCardsOfAPayGroupGiveEachSwipeAMessage()
        {
            // Only the 1st has a shift, so both swipes on the 2nd are expected to fail.
            PayGroup(13240, new[] { 13241 }, new[] { D(3, 1) });

            // Two swipes on a day without a shift: a message each, keyed from 0 as in the other entry types.
            Assert.Equal(new[] { "", ShiftMessage, ShiftMessage }, Messages(Post(Login(1), "TimeCardValidate", Row(13241, D(3, 1)), Row(13241, D(3, 2)), Row(13241, D(3, 2), 2000))));
        }

        [Fact]
        public void DayCardsOfAPayGroupHoldAllItsEmployeesAndCheckDaysWithoutSwipes()
        {
            // Employees 13171 and 13173 also get a shift on the 2nd, but 13172 has a shift only on
            // the 1st.
            PayGroup(13170, new[] { 13171, 13172, 13173 }, new[] { D(3, 1) });
            Shift(13171, new[] { D(3, 2) });
            Shift(13173, new[] { D(3, 2) });
            // 2 March 2024 is a Saturday.
            site.Sql(Company, "insert into cPay_WeeklyOff (iPayGroupId, iWeekDay) values (13170, 7)");
            // With type 2, validation answers per employee and day of the pay group over the
            // imported days, not per row, so four rows give six messages. A missing shift comes
            // back as the message followed by ":", the employee id, "|" and the packed day.
            var client = Login(2);

            // Each employee-day gets a message: a day off with a shift but no swipe is fine, a day without a shift is not.
            Assert.Equal(new[] { "", "", "", "", ShiftMessage + ":13172|" + D(3, 2), "" },
                Messages(Post(client, "TimeCardValidate", Row(13171, D(3, 1)), Row(13172, D(3, 1)), Row(13173, D(3, 1)), Row(13171, D(3, 2)))));

            // Two rows on the same day make a single day card.
            Assert.Equal(1, (int)Post(client, "TimeCardSave", Row(13171, D(3, 1)), Row(13172, D(3, 1))));
            int card = Value("select iTransId from tPay_SwipeCard where iPayCode = 13170 and dFromDate = @p0", D(3, 1));
            // The day card holds one detail for each employee's row.
            Assert.Equal(2, Value("select count(*) from tPay_SwipeCard_Details where iSwipeCardId = @p0", card));

            // The stored day card takes the new times of an employee's row, and the rows of another employee.
            Assert.Equal(1, (int)Post(client, "TimeCardSave", Row(13172, D(3, 1), 2100), Row(13173, D(3, 1))));

            // The second import joins the stored day card: it gains 13173's row and takes 13172's
            // new time out, 2100.
            Assert.Equal(1, Cards(13170));
            Assert.Equal(3, Value("select count(*) from tPay_SwipeCard_Details where iSwipeCardId = @p0", card));
            Assert.Equal(2100, Value("select dTimeOut from tPay_SwipeCard_Details where iSwipeCardId = @p0 and iEmpId = 13172", card));
        }

        [Fact]
        public void DayCardsOfAPayGroupWithRowsInTwoPayPeriodsGiveEachRecordOneMessage()
        {
            // Only the 1st of April has a shift.
            PayGroup(13250, new[] { 13251 }, new[] { D(4, 1) });
            var client = Login(2);

            // The rows span two periods, but only one message comes back: the March day without a
            // shift, with the employee and day suffix.
            Assert.Equal(new[] { ShiftMessage + ":13251|" + D(3, 31) }, Messages(Post(client, "TimeCardValidate", Row(13251, D(3, 31)), Row(13251, D(4, 1)))));
        }

        [Fact]
        public void DayCardsWithoutRowsAreNotSaved()
        {
            PayGroup(13210, new[] { 13211 }, new[] { D(3, 1), D(3, 3) });
            PayGroup(13215, new[] { 13216 }, new[] { D(3, 1) }, withoutPeriods: true);
            var client = Login(2);

            // Pay group 13215 has no periods, so its row makes no card. The two days of 13211 give
            // two day cards.
            Assert.Equal(2, (int)Post(client, "TimeCardSave", Row(13211, D(3, 1)), Row(13211, D(3, 3)), Row(13216, D(3, 1))));

            Assert.Equal(2, Cards(13210));
            Assert.Equal(0, Cards(13215));
        }

        [Fact]
        public void PeriodCardsOfAPayGroupCoverAllItsDaysAndMergeWithTheStoredOne()
        {
            PayGroup(13180, new[] { 13181, 13182 }, new[] { D(3, 1), D(3, 2) });
            var client = Login(3);

            Assert.Equal(new[] { "", "", "" }, Messages(Post(client, "TimeCardValidate", Row(13181, D(3, 1)), Row(13181, D(3, 2)), Row(13182, D(3, 1)))));
            // With type 3, all three rows go into one period card.
            Assert.Equal(1, (int)Post(client, "TimeCardSave", Row(13181, D(3, 1)), Row(13181, D(3, 2)), Row(13182, D(3, 1))));

            // Period 13680 is the March period of pay group 13180.
            int card = Value("select iTransId from tPay_SwipeCard where iPayCode = 13180 and iPayFrequencyPeriodId = 13680");
            Assert.Equal(3, Value("select count(*) from tPay_SwipeCard_Details where iSwipeCardId = @p0", card));
            // The card ends on the last imported day, not on the period's end.
            Assert.Equal(D(3, 2), Value("select dToDate from tPay_SwipeCard where iTransId = @p0", card));

            // The second import merges into the same card: it updates 13181 on the 2nd and adds
            // 13182 on the 2nd.
            Assert.Equal(2, (int)Post(client, "TimeCardSave", Row(13181, D(3, 2), 2200), Row(13182, D(3, 2))));

            Assert.Equal(1, Cards(13180));
            // Three details plus the one added row make four. The replaced row is updated in
            // place.
            Assert.Equal(4, Value("select count(*) from tPay_SwipeCard_Details where iSwipeCardId = @p0", card));
            Assert.Equal(2200, Value("select dTimeOut from tPay_SwipeCard_Details where iSwipeCardId = @p0 and iEmpId = 13181 and dDateIn = @p1", card, D(3, 2)));
        }

        [Theory]
        [InlineData(1, 13260)]
        [InlineData(3, 13265)]
        public void AnEmployeeOrPeriodCardImportWithoutValidRowsKeepsTheStoredCard(int entryType, int payGroup)
        {
            // The employee id is the pay group id + 1, with a shift only on the 1st.
            PayGroup(payGroup, new[] { payGroup + 1 }, new[] { D(3, 1) });
            var client = Login(entryType);
            Assert.Equal(1, (int)Post(client, "TimeCardSave", Row(payGroup + 1, D(3, 1))));

            // The 2nd of March has no shift.
            Assert.Equal(0, (int)Post(client, "TimeCardSave", Row(payGroup + 1, D(3, 2))));

            // The failed import left the stored card alone, and it still has its one detail.
            Assert.Equal(1, Value("select count(*) from tPay_SwipeCard_Details d inner join tPay_SwipeCard c on c.iTransId = d.iSwipeCardId where c.iPayCode = @p0", payGroup));
        }

        [Fact]
        public void PeriodCardsTakeTheEmployeesOfEachPayPeriod()
        {
            // Both employees have shifts on the 30th of March and the 1st of April, which lie in
            // different periods.
            PayGroup(13200, new[] { 13201, 13202 }, new[] { D(3, 30), D(4, 1) });
            var client = Login(3);

            // The rows fall in two periods, so two period cards are made.
            Assert.Equal(2, (int)Post(client, "TimeCardSave", Row(13201, D(3, 30)), Row(13202, D(3, 30)), Row(13201, D(4, 1))));

            Assert.Equal(2, Cards(13200));
            // April card 13701 holds only the one April row, from 13201.
            Assert.Equal(1, Value("select count(*) from tPay_SwipeCard_Details d inner join tPay_SwipeCard c on c.iTransId = d.iSwipeCardId where c.iPayFrequencyPeriodId = 13701 and d.iEmpId = 13201"));
        }
    }
}
