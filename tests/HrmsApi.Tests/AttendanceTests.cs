/*
 * Checks the attendance endpoints against the shared site database: the status list comes back as
 * an id-to-name map, an upload stores one swipe row per punch of a known card, and bad uploads are
 * refused. Results are read both from the JSON answer and straight from the tables.
 */
using System;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class AttendanceTests
    {
        private readonly SiteFixture site;

        public AttendanceTests(SiteFixture site) => this.site = site;

        /// <summary>
        /// Packs a moment into 64 bits: year&lt;&lt;16 | month&lt;&lt;8 | day in the high half and
        /// hour&lt;&lt;16 | minute&lt;&lt;8 | second in the low half. For 1899-12-30 17:30:05 the
        /// halves are 124455966 and 1121797.
        /// </summary>
        private static long DateTimeToInt(DateTime d) =>
            ((long)((d.Year << 16) | (d.Month << 8) | d.Day) << 32) | (long)((d.Hour << 16) | (d.Minute << 8) | d.Second);

        [Fact]
        public void AttendanceStatusListsTheStatusesIdToName()
        {
            site.Sql("010", "insert into cPay_AttendanceStatus (iStatusId, sName) values (@p0, @p1), (@p2, @p3)", 12001, "Present", 12002, "On tour");

            var json = SiteFixture.Json(site.Client().GetAsync("AttendanceStatus").Result);

            Assert.Equal("Present", (string)json["12001"]);
            Assert.Equal("On tour", (string)json["12002"]);
        }

        [Fact]
        public void TerminalPunchesAreStoredForTheCardsEmployee()
        {
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus) values (@p0, @p1, @p2, 61)", 12100, "Ravi Iyer", "C12100");

            // Each punch carries a card code and a stamp read as day, month, year, hour, minute,
            // second, so 05032024173005 is checked below as 5 March 2024 at 17:30:05.
            var json = SiteFixture.Json(site.Client().GetAsync("AttendanceUpload?$SN12100&2,1&C12100&05032024081500,2&C12100&05032024173005*").Result);

            Assert.Equal(1, (int)json["status"]);
            Assert.Equal("$RFID=0#", (string)json["records"]);
            Assert.Equal(2, Convert.ToInt32(site.Sql("010", "select count(*) from tPay_TempSwipedata where sEmpId = 'C12100'")));
            // The time is kept on 1899-12-30, and the database function packs it as FPayDateTime does.
            Assert.Equal(DateTimeToInt(new DateTime(1899, 12, 30, 17, 30, 5)), Convert.ToInt64(site.Sql("010",
                "select dbo.fCore_DateTimeToInt(sTime) from tPay_TempSwipedata where sEmpId = 'C12100' and dbo.DateToInt(dDate) = @p0 order by sTime desc",
                (2024 << 16) | (3 << 8) | 5)));
        }

        [Fact]
        public void PunchesWithoutValuesOrOfUnknownCardsAreNotRegistered()
        {
            var client = site.Client();
            // An empty query and a punch of an unregistered card are both refused with status 0
            // and the same message.
            foreach (string query in new[] { "", "?$SN12101&1,1&NOCARD12101&05032024081500*" })
            {
                var json = SiteFixture.Json(client.GetAsync("AttendanceUpload" + query).Result);
                Assert.Equal(0, (int)json["status"]);
                Assert.Equal("Values are not registered", (string)json["errors"][0]["message"]);
            }
            Assert.Equal(0, Convert.ToInt32(site.Sql("010", "select count(*) from tPay_TempSwipedata where sEmpId = 'NOCARD12101'")));
        }
    }
}
