/*
 * Drives the candidate endpoints as a logged-in ERP user: saving and updating a candidate of a job
 * opening, refusing bad input, and uploading a candidate's file into the file store. Post requires
 * HTTP 200 whatever the outcome, so success or refusal is read from the body, "1" or "0". The
 * upload test finds the stored file by scanning the store's metadata documents rather than through
 * the API.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class CandidatesTests
    {
        private readonly SiteFixture site;

        public CandidatesTests(SiteFixture site) => this.site = site;

        /// <summary>
        /// User 15101 of company 010; the upload test expects this id as the file's CreatedBy.
        /// </summary>
        private HttpClient LoggedIn() => site.ErpClient("010", 15101, "recruit15101", "pw", 1);

        private static string Post(HttpClient client, string url, JObject body)
        {
            var response = client.PostAsync(url, new StringContent(body.ToString(), System.Text.Encoding.UTF8, "application/json")).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void PostCandidateSavesTheCandidateOfAJobOpening()
        {
            site.Sql("010", "insert into mPay_JobOpening (iJobOpeningId, sName, iPositionId, sLocation, iRequired) values (15101, 'Payroll analyst 15101', 0, 'Pune', 2)");
            var client = LoggedIn();

            // Without iCandidateId the post creates a candidate; the second post names the id
            // found in the table and changes its status from 1 to 3.
            Assert.Equal("1", Post(client, "Candidate", new JObject { ["sName"] = "Asha Rao", ["sEmail"] = "asha15101@example.com", ["iJobOpeningId"] = 15101, ["iStatus"] = 1 }));
            int id = Convert.ToInt32(site.Sql("010", "select iCandidateId from mPay_Candidate where sEmail = 'asha15101@example.com' and iJobOpeningId = 15101 and iStatus = 1"));

            Assert.Equal("1", Post(client, "Candidate", new JObject { ["iCandidateId"] = id, ["sName"] = "Asha Rao", ["sEmail"] = "asha15101@example.com", ["iJobOpeningId"] = 15101, ["iStatus"] = 3 }));
            Assert.Equal(3, Convert.ToInt32(site.Sql("010", "select iStatus from mPay_Candidate where iCandidateId = @p0", id)));
        }

        [Fact]
        public void PostCandidateRefusesAMissingNameAnUnknownJobOpeningOrCandidate()
        {
            var client = LoggedIn();

            // Three refusals: a name of only white space, a job opening 15999 that was never
            // inserted, and a candidate id 15999 that does not exist; none of them may leave a row
            // behind.
            Assert.Equal("0", Post(client, "Candidate", new JObject { ["sName"] = " ", ["sEmail"] = "none15102@example.com" }));
            Assert.Equal("0", Post(client, "Candidate", new JObject { ["sName"] = "Nobody", ["sEmail"] = "none15102@example.com", ["iJobOpeningId"] = 15999 }));
            Assert.Equal("0", Post(client, "Candidate", new JObject { ["iCandidateId"] = 15999, ["sName"] = "Nobody", ["sEmail"] = "none15102@example.com" }));
            Assert.Equal(0, Convert.ToInt32(site.Sql("010", "select count(*) from mPay_Candidate where sEmail = 'none15102@example.com'")));
        }

        [Fact]
        public void PostCandidateUploadStoresTheFileWithItsMetadataUnderTheIdItAnswers()
        {
            // Non-ASCII text, so the byte-for-byte check at the end also covers the UTF-8 and
            // base64 round trip.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes("résumé 15103");

            string id = JToken.Parse(Post(LoggedIn(), "CandidateUpload", new JObject
            {
                ["bytes"] = Convert.ToBase64String(bytes), ["ColumnName"] = "cv15103.pdf", ["sVariableName"] = "sResume", ["sModuleName"] = "application/pdf",
            })).Value<string>();

            string store = site.AppSetting("FileStorePath");
            // Each stored file has a .json metadata document, and Single fails unless exactly one
            // of them holds the answered Id. The content sits in a .dat file named by the
            // document's _id.
            var document = Directory.GetFiles(store, "*.json").Select(p => JObject.Parse(File.ReadAllText(p))).Single(d => (string)d["Id"] == id);
            Assert.Equal("cv15103.pdf", (string)document["Name"]);
            // The request fields map across: ColumnName becomes Name, sModuleName becomes
            // ContentType and sVariableName becomes iFieldId. CreatedDate is today packed as
            // year<<16 | month<<8 | day and written as a string.
            Assert.Equal(new JObject
            {
                ["iModuleId"] = 6013, ["TransId"] = 0, ["iType"] = 0, ["Id"] = id, ["CreatedBy"] = "15101",
                ["CreatedDate"] = ((DateTime.Today.Year << 16) | (DateTime.Today.Month << 8) | DateTime.Today.Day).ToString(),
                ["ContentType"] = "application/pdf", ["iFieldId"] = "sResume",
            }, document["fileMetaData"]);
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(store, (string)document["_id"] + ".dat")));
        }
    }
}
