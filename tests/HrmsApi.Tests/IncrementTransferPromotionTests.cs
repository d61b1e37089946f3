/*
 * Tests the IncrementTransferPromotion endpoint. It takes one change wrapped in
 * employeeTranPromoIncreamentDS and answers plain text 1 or 0. Type 1 carries component amounts,
 * type 2 a branch and type 3 a designation or grade. A change that applies adds a revision copied
 * from the latest one with the change laid over it, or writes revision 1 for an employee with
 * none. It is also logged in tPay_EmpTranPromoIncrement. Dates are packed with Date.
 */
using System;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class IncrementTransferPromotionTests
    {
        private readonly SiteFixture site;

        public IncrementTransferPromotionTests(SiteFixture site) => this.site = site;

        /// <summary>
        /// For example, Date(2024, 4, 1) is 2024·65536 + 4·256 + 1 = 132645889.
        /// </summary>
        private static int Date(int year, int month, int day) => (year << 16) | (month << 8) | day;

        /// <summary>
        /// The ERP user 15201 logged in here is the iCreatedBy that the first test looks for.
        /// </summary>
        private HttpClient LoggedIn() => site.ErpClient("010", 15201, "hr15201", "pw", 1);

        /// <summary>An employee whose first revision, from 1 April 2024, has branch 1, department 2, designation 3, grade 4, and 20000 and 8000 of the components 15201 and 15202.</summary>
        private void Employee(int id)
        {
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus) values (@p0, @p1, @p2, 61)", id, "Ravi " + id, "E" + id);
            site.Sql("010", "insert into muPay_Employee (iMasterId, iRevisionId, iRevisionDate, iBranchId, iDepartmentId, iDesignationId, iGradeId) values (@p0, 1, @p1, 1, 2, 3, 4)", id, Date(2024, 4, 1));
            // Several tests call Employee, so the shared components are only inserted when absent.
            site.Sql("010", "insert into cPay_Components (iComponentId, sName, iType) select 15201, 'Basic 15201', 2 where not exists (select 1 from cPay_Components where iComponentId = 15201)");
            site.Sql("010", "insert into cPay_Components (iComponentId, sName, iType) select 15202, 'HRA 15202', 2 where not exists (select 1 from cPay_Components where iComponentId = 15202)");
            // The values have no column list, so they fill the table's columns in order: employee,
            // revision 1, component and amount.
            site.Sql("010", "insert into mPay_EmployeeRevisionComponents values (@p0, 1, 15201, 20000), (@p0, 1, 15202, 8000)", id);
        }

        /// <summary>
        /// Also asserts HTTP 200, so a refused change must still come back as 200 with body 0 and
        /// not as an error status.
        /// </summary>
        private static int Post(HttpClient client, JObject change)
        {
            var response = client.PostAsync("IncrementTransferPromotion", new StringContent(new JObject { ["employeeTranPromoIncreamentDS"] = change }.ToString(),
                System.Text.Encoding.UTF8, "application/json")).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return int.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// column is spliced into the SQL; only fixed column names are passed here.
        /// </summary>
        private object Revision(int id, int revision, string column) =>
            site.Sql("010", "select " + column + " from muPay_Employee where iMasterId = @p0 and iRevisionId = @p1", id, revision);

        private decimal Amount(int id, int revision, int component) =>
            Convert.ToDecimal(site.Sql("010", "select fAmount from mPay_EmployeeRevisionComponents where iMasterId = @p0 and iRevisionId = @p1 and iComponentId = @p2", id, revision, component));

        [Fact]
        public void AnIncrementThenAPromotionEachMakeANewRevisionFromTheLatest()
        {
            Employee(15211);
            var client = LoggedIn();

            // Only component 15201 is given, so revision 2 should take 22000 for it and keep 8000
            // for 15202 from revision 1.
            Assert.Equal(1, Post(client, new JObject { ["iEmployeeId"] = 15211, ["iType"] = 1, ["dEffectiveDate"] = Date(2025, 4, 1), ["Components"] = new JObject { ["15201"] = 22000 } }));
            Assert.Equal(22000m, Amount(15211, 2, 15201));
            Assert.Equal(8000m, Amount(15211, 2, 15202));
            Assert.Equal(Date(2025, 4, 1), Convert.ToInt32(Revision(15211, 2, "iRevisionDate")));

            // The promotion builds revision 3 from revision 2, so the branch and the raised Basic
            // carry over while the designation becomes 9.
            Assert.Equal(1, Post(client, new JObject { ["iEmployeeId"] = 15211, ["iType"] = 3, ["dEffectiveDate"] = Date(2025, 10, 1), ["iDesignationId"] = 9 }));
            Assert.Equal(9, Convert.ToInt32(Revision(15211, 3, "iDesignationId")));
            Assert.Equal(1, Convert.ToInt32(Revision(15211, 3, "iBranchId")));
            Assert.Equal(22000m, Amount(15211, 3, 15201));
            Assert.Equal(2, Convert.ToInt32(site.Sql("010", "select count(*) from tPay_EmpTranPromoIncrement where iEmployeeId = 15211 and iType in (1, 3) and iCreatedBy = 15201")));
        }

        [Fact]
        public void ATransferCarriesOverThePayBatch()
        {
            Employee(15231);
            // The pay batch and pay group are set on revision 1 only, so the transfer must copy
            // them into revision 2.
            site.Sql("010", "update muPay_Employee set iPayBatchId = 7, iPayGroup = 15231 where iMasterId = 15231");
            var client = LoggedIn();

            Assert.Equal(1, Post(client, new JObject { ["iEmployeeId"] = 15231, ["iType"] = 2, ["dEffectiveDate"] = Date(2025, 4, 1), ["iBranchId"] = 5 }));

            Assert.Equal(5, Convert.ToInt32(Revision(15231, 2, "iBranchId")));
            Assert.Equal(7, Convert.ToInt32(Revision(15231, 2, "iPayBatchId")));
            Assert.Equal(15231, Convert.ToInt32(Revision(15231, 2, "iPayGroup")));
        }

        [Fact]
        public void AChangeOfAnEmployeeWithoutRevisionsWritesTheFirst()
        {
            // Only the master row is inserted; the employee has no revisions.
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus) values (15241, 'New 15241', 'E15241', 61)");
            var client = LoggedIn();

            Assert.Equal(1, Post(client, new JObject { ["iEmployeeId"] = 15241, ["iType"] = 3, ["dEffectiveDate"] = Date(2025, 4, 1), ["iGradeId"] = 6 }));

            Assert.Equal(6, Convert.ToInt32(Revision(15241, 1, "iGradeId")));
            Assert.Equal(Date(2025, 4, 1), Convert.ToInt32(Revision(15241, 1, "iRevisionDate")));
        }

        [Fact]
        public void ChangesThatCannotApplyAreAnswered0AndMakeNoRevision()
        {
            Employee(15221);
            var client = LoggedIn();

            // In order: the effective date equals the latest revision's, an unknown employee, a
            // transfer with no branch, an unknown component, type 4 and employee 0.
            foreach (var change in new[]
            {
                new JObject { ["iEmployeeId"] = 15221, ["iType"] = 2, ["dEffectiveDate"] = Date(2024, 4, 1), ["iBranchId"] = 5 },
                new JObject { ["iEmployeeId"] = 15299, ["iType"] = 2, ["dEffectiveDate"] = Date(2025, 4, 1), ["iBranchId"] = 5 },
                new JObject { ["iEmployeeId"] = 15221, ["iType"] = 2, ["dEffectiveDate"] = Date(2025, 4, 1) },
                new JObject { ["iEmployeeId"] = 15221, ["iType"] = 1, ["dEffectiveDate"] = Date(2025, 4, 1), ["Components"] = new JObject { ["15999"] = 1 } },
                new JObject { ["iEmployeeId"] = 15221, ["iType"] = 4, ["dEffectiveDate"] = Date(2025, 4, 1), ["iBranchId"] = 5 },
                new JObject { ["iEmployeeId"] = 0, ["iType"] = 2, ["dEffectiveDate"] = Date(2025, 4, 1), ["iBranchId"] = 5 },
            })
                Assert.Equal(0, Post(client, change));
            // None of the refused changes added a revision.
            Assert.Equal(1, Convert.ToInt32(site.Sql("010", "select count(*) from muPay_Employee where iMasterId = 15221")));
            // Nothing is logged for employee 0.
            Assert.Equal(0, Convert.ToInt32(site.Sql("010", "select count(*) from tPay_EmpTranPromoIncrement where iEmployeeId = 0")));
        }
    }
}
