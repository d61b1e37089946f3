/*
 * Tests logging in and out for two kinds of user. ERP users live in mSec_Users with passwords
 * stored through site.Encrypt; self-service employees log in with the login name and password
 * stored as given on mPay_Employee. Each test authorizes on a fresh client through
 * SiteFixture.Authorize and logs out with a GET on Login using the same client. It then counts the
 * rows written to tPay_LoginUserDetails through LogRows.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class LoginTests
    {
        private readonly SiteFixture site;

        public LoginTests(SiteFixture site) => this.site = site;

        /// <summary>
        /// Counts rows per login id and status; the tests find status 1 after a log-in and status 2
        /// after a log-out.
        /// </summary>
        private int LogRows(string companyCode, int loginId, int status) =>
            Convert.ToInt32(site.Sql(companyCode, "select count(*) from tPay_LoginUserDetails where iLoginId = @p0 and iStatus = @p1", loginId, status));

        [Fact]
        public void ErpUserLogsInToTheCompanyAndOutOfIt()
        {
            site.Sql("011", "insert into mSec_Users (iUserId, sLoginName, sPassword, iRoleId) values (@p0, @p1, @p2, @p3)", 801, "meera", site.Encrypt("s3cret"), 4);
            var client = site.Client();

            var login = SiteFixture.Authorize(client, "meera", "s3cret", "011");

            Assert.Equal(1, (int)login["status"]);
            Assert.False(string.IsNullOrEmpty((string)login["records"]));
            Assert.Equal(1, LogRows("011", 801, 1));

            // Log-out is a GET on Login with the same client, so it acts on the session that
            // client's log-in opened.
            Assert.Equal(1, (int)SiteFixture.Json(client.GetAsync("Login").Result)["status"]);
            Assert.Equal(1, LogRows("011", 801, 2));

            // The session is no longer logged in: another log-out records nothing.
            Assert.Equal(1, (int)SiteFixture.Json(client.GetAsync("Login").Result)["status"]);
            Assert.Equal(1, LogRows("011", 801, 2));
        }

        [Fact]
        public void SelfServiceEmployeeLogsInWithTheCredentialsOfTheEmployeeMaster()
        {
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus, sLoginName, sPassword, iRoleId, iUserId) values (@p0, @p1, @p2, 61, @p3, @p4, 2, 0)",
                601, "Kiran Das", "E601", "kiran", "pw601");
            var client = site.Client();

            Assert.Equal(1, (int)SiteFixture.Authorize(client, "kiran", "pw601", "010", isEssLogin: true)["status"]);
            // A self-service log-in fills the first-login column on the employee row.
            Assert.NotNull(site.Sql("010", "select dFirstLogin from mPay_Employee where iMasterId = 601"));

            SiteFixture.Json(client.GetAsync("Login").Result);
            Assert.Equal(1, LogRows("010", 601, 2));
        }

        [Fact]
        public void WrongCredentialsAreRefusedWithoutALoggedInSession()
        {
            site.Sql("010", "insert into mSec_Users (iUserId, sLoginName, sPassword, iRoleId) values (@p0, @p1, @p2, @p3)", 802, "omar", site.Encrypt("right"), 4);
            // This employee has status 62 and is used below with both a wrong and a right
            // password.
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus, sLoginName, sPassword, iRoleId) values (@p0, @p1, @p2, @p3, @p4, @p5, 2)",
                602, "Gone Away", "E602", 62, "gone", "pw602");
            var client = site.Client();

            // Each tuple holds a user name, a password, the self-service flag and the expected
            // message. Both paths tell a wrong password apart from an unknown user.
            foreach (var (username, password, isEss, status) in new[]
            {
                ("omar", "wrong", false, "WrongPassword"), ("nobody", "right", false, "UserNotFound"),
                ("gone", "wrong", true, "WrongPassword"), ("nobody", "pw", true, "UserNotFound"),
            })
            {
                var answer = SiteFixture.Authorize(client, username, password, "010", isEss);
                Assert.Equal(401, (int)answer["status"]);
                Assert.Equal(status, (string)answer["errors"][0]["message"]);
            }
            // An employee who is no longer active is refused too.
            Assert.Equal(401, (int)SiteFixture.Authorize(client, "gone", "pw602", "010", isEssLogin: true)["status"]);

            SiteFixture.Json(client.GetAsync("Login").Result);
            // No refused log-in opened a session, so this log-out writes no row for either login
            // id.
            Assert.Equal(0, Convert.ToInt32(site.Sql("010", "select count(*) from tPay_LoginUserDetails where iLoginId in (802, 602)")));
        }
    }
}
