/*
 * Checks the VideoCapture and EmployeeImages endpoints, queried with company code 010 through
 * site.Client(). The first test inserts an active and an inactive employee and expects only the
 * active one listed. The second writes content and metadata pairs into the configured file store
 * through StoreFile. It expects only the pair tagged with module 9440 attached to the
 * facial-recognition record.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class VideoCaptureTests
    {
        private readonly SiteFixture site;

        public VideoCaptureTests(SiteFixture site) => this.site = site;

        [Fact]
        public void VideoCaptureListsTheActiveEmployeesOfTheCompany()
        {
            // Status 61 is the one expected in the listing; employee 502 with status 62 must be
            // left out.
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus) values (@p0, @p1, @p2, @p3)", 501, "Asha Rao", "E501", 61);
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus) values (@p0, @p1, @p2, @p3)", 502, "Left Already", "E502", 62);

            var json = SiteFixture.Json(site.Client().GetAsync("VideoCapture?sCompanyCode=010").Result);

            Assert.Equal(1, (int)json["status"]);
            var employee = Assert.Single(json["records"], e => (int)e["iMasterId"] == 501);
            Assert.DoesNotContain(json["records"], e => (int)e["iMasterId"] == 502);
            Assert.Equal("Asha Rao", (string)employee["sName"]);
            Assert.Equal("E501", (string)employee["sCode"]);
            // Each listed employee carries iCompanyId 36 for company code 010.
            Assert.Equal(36, (int)employee["iCompanyId"]);
        }

        [Fact]
        public void EmployeeImagesReturnEachRecordWithTheBytesOfItsFiles()
        {
            site.Sql("010", "insert into tPay_FacialRecognition (iTransId, sDocNo, iEmpId, sRemarks) values (@p0, @p1, @p2, @p3)", 7001, "12", 501, "front");
            byte[] image = { 1, 2, 3, 250 };
            string store = site.AppSetting("FileStorePath");
            Directory.CreateDirectory(store);
            // Two stored files for transaction 7001: one under module 9440, which must be
            // returned, and one under 6013, which must not.
            string id = StoreFile(store, image, 7001, 9440), otherModule = StoreFile(store, new byte[] { 9 }, 7001, 6013);
            try
            {
                var json = SiteFixture.Json(site.Client().GetAsync("EmployeeImages?sCompanyCode=010").Result);

                Assert.Equal(1, (int)json["status"]);
                var record = Assert.Single(json["records"], r => (int)r["iTransId"] == 7001);
                // sDocNo was inserted as the text "12" and is read here as an int.
                Assert.Equal(12, (int)record["sDocNo"]);
                Assert.Equal(501, (int)record["iEmpId"]);
                var file = Assert.Single(record["fileUploadlist"]);
                Assert.Equal(image, Convert.FromBase64String((string)file["DataByteArray"]));
            }
            finally
            {
                // Deletes just the two pairs written above, matched by their generated ids.
                foreach (string file in Directory.GetFiles(store, id + ".*").Concat(Directory.GetFiles(store, otherModule + ".*")))
                    File.Delete(file);
            }
        }

        /// <summary>
        /// Writes a .dat file with the bytes and a .json file with _id plus fileMetaData (TransId,
        /// iModuleId, iType 0), both named by a new hyphen-free GUID, and returns that GUID.
        /// </summary>
        private static string StoreFile(string store, byte[] content, int transId, int moduleId)
        {
            string id = Guid.NewGuid().ToString("N");
            File.WriteAllBytes(Path.Combine(store, id + ".dat"), content);
            File.WriteAllText(Path.Combine(store, id + ".json"), new JObject
            {
                ["_id"] = id,
                ["fileMetaData"] = new JObject { ["TransId"] = transId, ["iModuleId"] = moduleId, ["iType"] = 0 },
            }.ToString());
            return id;
        }
    }
}
