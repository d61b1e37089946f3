/*
 * Tests the DeviceRegister endpoint in company 010. A GET with sDeviceId registers the device to
 * the logged-in employee and replaces that employee's earlier device. A device id already held by
 * another employee is refused, and the refusal names the holder, even when the id differs only in
 * letter case. A GET with iEmpId=0 answers the holder's name. A POST naming a rule procedure in
 * SPName runs it and answers Name/Code pairs, or an error that names an unknown procedure.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xunit;

namespace HrmsApi.Tests
{
    /// <summary>
    /// xUnit gives every class in the "site" collection the same SiteFixture instance and does not
    /// run them in parallel, so each test here works with its own 123xx employee and device ids.
    /// </summary>
    [Collection("site")]
    public class DeviceRegisterTests
    {
        private readonly SiteFixture site;

        public DeviceRegisterTests(SiteFixture site) => this.site = site;

        /// <summary>
        /// Seeds an employee with status 61, role 2, login "dev" plus the id and password 'pw',
        /// then logs in as an ESS user; later requests of the employee go through the returned
        /// client.
        /// </summary>
        private HttpClient LoggedIn(int empId, string name)
        {
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus, sLoginName, sPassword, iRoleId, iUserId) values (@p0, @p1, @p2, 61, @p3, 'pw', 2, 0)",
                empId, name, "E" + empId, "dev" + empId);
            var client = site.Client();
            // A failed login stops the test here, so later assertions never run against a client
            // that is not logged in.
            Assert.Equal(1, (int)SiteFixture.Authorize(client, "dev" + empId, "pw", "010", isEssLogin: true)["status"]);
            return client;
        }

        /// <summary>
        /// Answers "" when the employee has no registration row, because Convert.ToString turns
        /// null or DBNull into an empty string; the second test relies on this.
        /// </summary>
        private string Device(int empId) =>
            Convert.ToString(site.Sql("010", "select sMachineId from tPay_DeviceRegistration where iEmpId = @p0", empId));

        [Fact]
        public void DeviceIsRegisteredToTheLoggedInEmployeeAndReplacesTheirFormerOne()
        {
            var client = LoggedIn(12300, "Nisha Menon");

            Assert.Equal(1, (int)SiteFixture.Json(client.GetAsync("DeviceRegister?sDeviceId=PHONE-12300-A").Result)["status"]);
            Assert.Equal("PHONE-12300-A", Device(12300));

            // A second id for the same employee must overwrite the first, not add a row, as the
            // count below checks.
            Assert.Equal(1, (int)SiteFixture.Json(client.GetAsync("DeviceRegister?sDeviceId=PHONE-12300-B").Result)["status"]);
            Assert.Equal("PHONE-12300-B", Device(12300));
            Assert.Equal(1, Convert.ToInt32(site.Sql("010", "select count(*) from tPay_DeviceRegistration where iEmpId = 12300")));
        }

        [Fact]
        public void ADeviceHeldByAnEmployeeIsNotRegisteredAgain()
        {
            // Wait makes the first registration finish before the second employee tries the same
            // device.
            LoggedIn(12310, "Arjun Pillai").GetAsync("DeviceRegister?sDeviceId=PHONE-12310").Wait();

            // The id is sent in lower case, so the holder is found regardless of letter case.
            var json = SiteFixture.Json(LoggedIn(12311, "Other One").GetAsync("DeviceRegister?sDeviceId=phone-12310").Result);

            Assert.Equal(0, (int)json["status"]);
            Assert.Contains("Arjun Pillai", (string)json["Message"]);
            Assert.Equal("", Device(12311));
        }

        [Fact]
        public void DeviceRegisterNamesTheEmployeeTheDeviceIsRegisteredTo()
        {
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus) values (@p0, @p1, @p2, 61)", 12320, "Meena Shah", "E12320");
            site.Sql("010", "insert into tPay_DeviceRegistration (sMachineId, iEmpId) values (@p0, @p1)", "PHONE-12320", 12320);

            // Sent without logging in; the device and its holder were inserted directly above.
            var json = SiteFixture.Json(site.Client().GetAsync("DeviceRegister?iEmpId=0&sDeviceId=phone-12320").Result);

            Assert.Equal("Meena Shah", (string)json["records"]);
        }

        [Fact]
        public void RuleProcedureAnswersItsValuesAsCodeAndNamePairs()
        {
            var client = LoggedIn(12330, "Tara Bose");

            // sUnused is an extra property of the body; the records must still be exactly the two
            // pairs, in this order.
            var json = SiteFixture.Json(client.PostAsync("DeviceRegister", new StringContent(
                "{\"SPName\": \"pPay_EmployeeRuleValues\", \"iEmpId\": 12330, \"sUnused\": \"x\"}", Encoding.UTF8, "application/json")).Result);

            Assert.Equal(1, (int)json["status"]);
            Assert.Equal(new[] { ("sName", "Tara Bose"), ("sCode", "E12330") }, json["records"].Select(p => ((string)p["Name"], (string)p["Code"])));
        }

        [Fact]
        public void AnUnknownRuleProcedureAnswersTheError()
        {
            var json = SiteFixture.Json(LoggedIn(12331, "Dev Rao").PostAsync("DeviceRegister", new StringContent(
                "{\"SPName\": \"pPay_NoSuchRule12331\"}", Encoding.UTF8, "application/json")).Result);

            Assert.Equal(0, (int)json["status"]);
            // The first entry of errors carries a message that names the missing procedure.
            Assert.Contains("pPay_NoSuchRule12331", (string)json["errors"][0]["message"]);
        }
    }
}
