/*
 * Tests the generic Master endpoint and MasterTypes. Master stores a record as revisions in
 * mCore_MasterRevisions, with one mCore_MasterFieldValues row per field and revision; MasterTypes
 * maps the names in cCore_MasterTypes to their ids. Records and types are seeded straight into
 * company 010 with SQL, and the endpoints are called as ERP user 8001. Results are checked both in
 * the JSON answers and by reading single field values back with Value.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class MastersTests
    {
        private readonly SiteFixture site;

        public MastersTests(SiteFixture site) => this.site = site;

        private HttpClient LoggedIn() => site.ErpClient("010", 8001, "masters8001", "pw", 1);

        /// <summary>
        /// Inserts one revision row, then one field-value row for each pair, with every value held
        /// as a string.
        /// </summary>
        private void Record(int type, int id, int revision, params (string field, string value)[] fields)
        {
            site.Sql("010", "insert into mCore_MasterRevisions (iMasterTypeId, iMasterId, iRevisionId) values (@p0, @p1, @p2)", type, id, revision);
            foreach (var (field, value) in fields)
                site.Sql("010", "insert into mCore_MasterFieldValues (iMasterTypeId, iMasterId, iRevisionId, sFieldName, sValue) values (@p0, @p1, @p2, @p3, @p4)", type, id, revision, field, value);
        }

        private void MasterType(int type, string name) =>
            site.Sql("010", "insert into cCore_MasterTypes (iMasterTypeId, sName) values (@p0, @p1)", type, name);

        private string Value(int type, int id, int revision, string field) =>
            (string)site.Sql("010", "select sValue from mCore_MasterFieldValues where iMasterTypeId = @p0 and iMasterId = @p1 and iRevisionId = @p2 and sFieldName = @p3", type, id, revision, field);

        /// <summary>
        /// Posts the JSON to Master and returns its Status; the tests read 1 as done and 0 as
        /// refused.
        /// </summary>
        private static int Post(HttpClient client, JObject master) =>
            (int)SiteFixture.Json(client.PostAsync("Master", new StringContent(master.ToString(), System.Text.Encoding.UTF8, "application/json")).Result)["Status"];

        [Fact]
        public void GetLoadsTheLatestRevisionOrTheGivenOneLimitedToTheCsvFields()
        {
            // No master type row is seeded for 8001; GET loads the record from the revision tables
            // alone.
            Record(8001, 8001, 1, ("sName", "Stores"), ("sCode", "ST"));
            Record(8001, 8001, 2, ("sName", "Central Stores"), ("sCode", "CS"));
            var client = LoggedIn();

            var latest = SiteFixture.Json(client.GetAsync("Master?MasterType=8001&MasterId=8001").Result);
            Assert.Equal(2, (int)latest["RevisionId"]);
            // Without RevisionId the highest revision, 2, is loaded with all of its fields.
            Assert.Equal(new JObject { ["sCode"] = "CS", ["sName"] = "Central Stores" }, latest["Fields"]);

            // RevisionId picks revision 1, and csvFields limits the answer to the listed field.
            var first = SiteFixture.Json(client.GetAsync("Master?MasterType=8001&MasterId=8001&RevisionId=1&csvFields=sName").Result);
            Assert.Equal(new JObject { ["sName"] = "Stores" }, first["Fields"]);
        }

        [Fact]
        public void PostSavesANewRevisionThatStartsFromTheLatest()
        {
            MasterType(8002, "Branch 8002");
            Record(8002, 8002, 1, ("sName", "Pune"), ("sCode", "PN"));
            var client = LoggedIn();

            // Without RevisionId a new revision 2 is made: it copies sCode from revision 1, takes
            // the new sName, and leaves revision 1 unchanged.
            Assert.Equal(1, Post(client, new JObject { ["MasterType"] = 8002, ["MasterId"] = 8002, ["Fields"] = new JObject { ["sName"] = "Pune East" } }));

            Assert.Equal("Pune East", Value(8002, 8002, 2, "sName"));
            Assert.Equal("PN", Value(8002, 8002, 2, "sCode"));
            Assert.Equal("Pune", Value(8002, 8002, 1, "sName"));
        }

        [Fact]
        public void PostUpdatesAGivenRevisionInPlaceAndRefusesUnknownTypesAndRevisions()
        {
            MasterType(8003, "Grade 8003");
            Record(8003, 8003, 1, ("sName", "G1"));
            var client = LoggedIn();

            // With RevisionId 1 the fields change inside that revision, a field new to the record
            // is added, and the number 3 is stored as the string "3".
            Assert.Equal(1, Post(client, new JObject { ["MasterType"] = 8003, ["MasterId"] = 8003, ["RevisionId"] = 1, ["Fields"] = new JObject { ["sName"] = "G1A", ["iLevel"] = 3 } }));
            Assert.Equal("G1A", Value(8003, 8003, 1, "sName"));
            Assert.Equal("3", Value(8003, 8003, 1, "iLevel"));
            // Still one revision row, so the update made no new revision.
            Assert.Equal(1L, Convert.ToInt64(site.Sql("010", "select count(*) from mCore_MasterRevisions where iMasterTypeId = 8003")));

            // Revision 9 does not exist and type 8999 has no type row. Both answer 0 and write
            // nothing, as the count of 'x' values shows.
            Assert.Equal(0, Post(client, new JObject { ["MasterType"] = 8003, ["MasterId"] = 8003, ["RevisionId"] = 9, ["Fields"] = new JObject { ["sName"] = "x" } }));
            Assert.Equal(0, Post(client, new JObject { ["MasterType"] = 8999, ["MasterId"] = 8003, ["Fields"] = new JObject { ["sName"] = "x" } }));
            Assert.Equal(0L, Convert.ToInt64(site.Sql("010", "select count(*) from mCore_MasterFieldValues where sValue = 'x'")));
        }

        [Fact]
        public void DeleteRemovesEveryRevisionOfTheRecord()
        {
            Record(8004, 8004, 1, ("sName", "Old"));
            Record(8004, 8004, 2, ("sName", "New"));
            var client = LoggedIn();

            Assert.Equal(1, (int)SiteFixture.Json(client.DeleteAsync("Master?MasterType=8004&MasterId=8004").Result)["Status"]);
            Assert.Equal(0L, Convert.ToInt64(site.Sql("010", "select count(*) from mCore_MasterFieldValues where iMasterTypeId = 8004")));
            Assert.Equal(0L, Convert.ToInt64(site.Sql("010", "select count(*) from mCore_MasterRevisions where iMasterTypeId = 8004")));

            // Deleting again finds nothing and answers 0.
            Assert.Equal(0, (int)SiteFixture.Json(client.DeleteAsync("Master?MasterType=8004&MasterId=8004").Result)["Status"]);
        }

        [Fact]
        public void MasterTypesMapsNamesToIdsInBothVersions()
        {
            MasterType(8005, "Cost Centre 8005");
            var client = LoggedIn();

            var types = SiteFixture.Json(client.GetAsync("MasterTypes").Result);
            Assert.Equal(8005, (int)types["Cost Centre 8005"]);

            var request = new HttpRequestMessage(HttpMethod.Get, "MasterTypes");
            // The version=2 Accept header must give the same JSON as the default call.
            request.Headers.Accept.ParseAdd("application/json; version=2");
            Assert.Equal(types, SiteFixture.Json(client.SendAsync(request).Result));
        }
    }
}
