/*
 * Tests the GeoFence endpoint for a logged-in ESS employee in company 010. Given a latitude and
 * longitude, it answers the geofence that holds the point, with bIsInside and the distance, or
 * else the nearest geofence with bIsInside false. Given employee ids and a packed date, it lists
 * those employees' recorded positions on that day. LoggedIn seeds and logs in an employee with
 * login "geo" plus the id, and Load seeds two geofences before asking.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class GeoFenceTests
    {
        private readonly SiteFixture site;

        public GeoFenceTests(SiteFixture site) => this.site = site;

        private HttpClient LoggedIn(int empId)
        {
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus, sLoginName, sPassword, iRoleId, iUserId) values (@p0, @p1, @p2, 61, @p3, 'pw', 2, 0)",
                empId, "Employee " + empId, "E" + empId, "geo" + empId);
            var client = site.Client();
            Assert.Equal(1, (int)SiteFixture.Authorize(client, "geo" + empId, "pw", "010", isEssLogin: true)["status"]);
            return client;
        }

        private JToken Load(HttpClient client, string latitude, string longitude)
        {
            // "where not exists" lets every test call Load without inserting geofences 12201 and
            // 12202 twice into the shared database.
            site.Sql("010", "insert into cPay_Geofence (iGeofenceId, sName, fLatitude, fLongitude, fRadius) select @p0, @p1, @p2, @p3, @p4 where not exists (select 1 from cPay_Geofence where iGeofenceId = @p0)",
                12201, "Head office", 12.9716m, 77.5946m, 200m);
            site.Sql("010", "insert into cPay_Geofence (iGeofenceId, sName, fLatitude, fLongitude, fRadius) select @p0, @p1, @p2, @p3, @p4 where not exists (select 1 from cPay_Geofence where iGeofenceId = @p0)",
                12202, "Plant", 13.0827m, 80.2707m, 500m);
            // The coordinates go into the query string exactly as given.
            var json = SiteFixture.Json(client.GetAsync($"GeoFence?iLatitude={latitude}&iLongitude={longitude}").Result);
            Assert.Equal(1, (int)json["status"]);
            return json["records"];
        }

        [Fact]
        public void GeoFenceGivesTheGeofenceThePositionLiesIn()
        {
            var geofence = Load(LoggedIn(12200), "12.9720", "77.5950");

            Assert.Equal(12201, (int)geofence["iGeofenceId"]);
            Assert.True((bool)geofence["bIsInside"]);
            // The point is 0.0004° north and east of the head office: about 44.5 m north and 43.4
            // m east, about 62 m in all. That lies inside the 200 m radius.
            Assert.InRange((double)geofence["fDistance"], 55, 70);
        }

        [Fact]
        public void APositionOutsideEveryGeofenceGetsTheNearestOneAndIsNotInside()
        {
            // The point is 0.0023° north and 0.0043° east of the plant: about 256 m and 466 m,
            // about 532 m in all. That is past the 500 m radius, so the plant is only the nearest
            // geofence.
            var geofence = Load(LoggedIn(12203), "13.0850", "80.2750");

            Assert.Equal(12202, (int)geofence["iGeofenceId"]);
            Assert.False((bool)geofence["bIsInside"]);
        }

        [Fact]
        public void GeoFenceListsTheEmployeesPositionsOnTheDate()
        {
            var client = LoggedIn(12210);
            // Year, month and day are packed into one number: 2024·65536 + 3·256 + 5 = 132645637.
            long day = (2024 << 16) | (3 << 8) | 5;
            // The date goes into the high 32 bits of iDateTime and the time into the low ones,
            // with the hour shifted by 16. Employee 12210 has an evening punch inserted before the
            // morning one, plus a row on the next day.
            foreach (var (empId, date, time, punchType) in new[] { (12210, day, 17 << 16, 2), (12210, day, 8 << 16, 1), (12211, day, 9 << 16, 1), (12210, day + 1, 8 << 16, 1) })
                site.Sql("010", "insert into tPay_EmployeeMapPosition (iEmpId, iDateTime, fLatitude, fLongitude, iPunchType) values (@p0, @p1, 12.97, 77.59, @p2)",
                    empId, (date << 32) | (long)time, punchType);

            var json = SiteFixture.Json(client.GetAsync($"GeoFence?csvEmployeeIds=12210,12211&iOnDate={day}").Result);

            Assert.Equal(1, (int)json["status"]);
            // Rows come ordered by employee, then by time, so the 08:00 punch type 1 comes before
            // the 17:00 punch type 2. The next day's row is left out.
            Assert.Equal(new[] { (12210, 1), (12210, 2), (12211, 1) }, json["records"].Select(p => ((int)p["iEmpId"], (int)p["iPunchType"])));
            Assert.Equal("Employee 12210", (string)json["records"][0]["sEmpName"]);
        }
    }
}
