/*
 * Exercises the TransactionRender, ModuleFields and ModuleTypes endpoints against expense-claim
 * screen 59001, which ScreenData seeds once. Each test gets its client from ScreenData.LoggedIn.
 * The render test inserts a claim and checks the layout groups, header values and grid rows in the
 * answer. The combo test adds employees and list rows, then searches them by text. The upload test
 * posts a multipart file and inspects the new files in the configured file store. Tests in the
 * "site" collection share one SiteFixture instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    [Collection("site")]
    public class TransactionRenderTests
    {
        private readonly SiteFixture site;

        public TransactionRenderTests(SiteFixture site) => this.site = site;

        [Fact]
        public void RenderDescribesTheLayoutWithTheRecordsValues()
        {
            var client = ScreenData.LoggedIn(site);
            ScreenData.InsertClaim(site, 59831, "RN-1", "Taxi");

            // iModuleId names the screen and iRecordId the claim; the records object holds the
            // layout name, the header values and one entry per page-view group.
            var render = ScreenData.Get(client, "TransactionRender?iModuleId=59001&iRecordId=59831")["records"];
            Assert.Equal("Expense claim", (string)render["sLayoutName"]);
            Assert.Equal("RN-1", (string)render["headerValues"]["sDocNo"]);
            var groups = render["lstApi_PageViewGroupsDS"];
            // Header fields come back in the seeded cPay_PageViewField order: row 1 column 1, row
            // 1 column 2, then row 2 column 1.
            Assert.Equal(new[] { "sDocNo", "iEmpId", "sRemarks" }, groups[0]["headerPageViewFieldDS"].Select(f => (string)f["sFieldName"]));
            // sRemarks is the only seeded field with a cPay_FieldInfo row, so only it has the
            // default 'travel'.
            Assert.Equal("travel", (string)groups[0]["headerPageViewFieldDS"][2]["sDefaultValue"]);
            Assert.Equal("tPay_ExpenseClaimItems", (string)groups[1]["bodyPageViewFieldDS"][0]["sTableName"]);
            // InsertClaim was given one item, so the Items group has exactly one body row.
            Assert.Equal("Taxi", (string)Assert.Single(groups[1]["bodyRows"])["sItem"]);
        }

        [Fact]
        public void ComboValuesListALinkedMastersRecordsOrAListsItems()
        {
            var client = ScreenData.LoggedIn(site);
            site.Sql("010", "insert into mPay_Employee (iMasterId, sName, sCode, iEmployeeStatus) values (9011, 'Qxena Roy', 'E9011', 61), (9012, 'Qxavier Lim', 'E9012', 61), (9013, 'Vera Lim', 'E9013', 61)");
            site.Sql("010", "insert into tPay_ListMaster (iTransId, sName, iListType) values (59501, 'Cash', 11), (59502, 'Card', 11), (59503, 'Cart', 12)");

            // Vera Lim lacks Qx and is left out; the two matches are expected sorted by name, so
            // Qxena Roy (9011) comes second.
            var masters = ScreenData.Get(client, "TransactionRender?iLinkId=2996&sSearchKey=Qx&iDataTypeId=10")["records"];
            Assert.Equal(new[] { "Qxavier Lim", "Qxena Roy" }, masters.Select(m => (string)m["Value"]));
            Assert.Equal("9011", (string)masters[1]["sID"]);

            // Cash (59501) falls outside the escaped condition and Cart, though in range and
            // matching Ca, has list type 12 rather than 11, so only Card (59502) remains.
            var items = ScreenData.Get(client, "TransactionRender?iLinkId=0&sSearchKey=Ca&iDataTypeId=11&sComboCondition=" + Uri.EscapeDataString("iTransId between 59502 and 59599"))["records"];
            Assert.Equal(59502, (int)Assert.Single(items)["ID"]);
        }

        [Fact]
        public void UploadStoresThePostedFileWithItsMetadata()
        {
            var client = ScreenData.LoggedIn(site);
            string store = site.AppSetting("FileStorePath");
            // Snapshot of existing store files, so only files this test creates are examined and
            // deleted; a missing directory counts as empty.
            var before = Directory.Exists(store) ? Directory.GetFiles(store).ToHashSet() : new();
            try
            {
                // As the asserts show, the part of the file name before the underscore becomes the
                // stored Id and the rest the Name: 59831_receipt.png gives Id 59831 and Name
                // receipt.png.
                var form = new MultipartFormDataContent { { new ByteArrayContent(new byte[] { 7, 8, 9 }), "file", "59831_receipt.png" } };
                Assert.Equal(1, (int)SiteFixture.Json(client.PostAsync("TransactionRender?iModuleId=59001&ContentType=image/png&iFieldId=59101", form).Result)["status"]);

                // Each upload leaves a .json metadata file and a .dat content file with the same
                // base name; exactly one new json must appear.
                string json = Assert.Single(Directory.GetFiles(store, "*.json"), p => !before.Contains(p));
                var document = JObject.Parse(File.ReadAllText(json));
                Assert.Equal("59831", (string)document["Id"]);
                Assert.Equal("receipt.png", (string)document["Name"]);
                Assert.Equal(59001, (int)document["fileMetaData"]["iModuleId"]);
                Assert.Equal("image/png", (string)document["fileMetaData"]["ContentType"]);
                Assert.Equal(new byte[] { 7, 8, 9 }, File.ReadAllBytes(Path.ChangeExtension(json, ".dat")));
            }
            finally
            {
                // Runs even when an assert failed, removing every file absent from the snapshot.
                foreach (string path in Directory.GetFiles(store).Where(p => !before.Contains(p)))
                    File.Delete(path);
            }
        }

        [Fact]
        public void VersionModuleFieldsAndModuleTypesAreListed()
        {
            var client = ScreenData.LoggedIn(site);
            // With no query string, records is itself a JSON string holding an array, hence the
            // second parse.
            var version = JArray.Parse((string)ScreenData.Get(client, "TransactionRender")["records"]);
            Assert.Equal(new[] { "Version", "VersionDate" }, version.Select(v => (string)v["Key"]));

            var fields = ScreenData.Get(client, "ModuleFields/59001");
            Assert.Equal(new[] { "sDocNo", "iEmpId", "sRemarks", "sItem", "fAmount" }, fields.Select(f => (string)f["sFieldName"]));
            // bTableType 1 marks fAmount, seeded as a grid field of tPay_ExpenseClaimItems.
            Assert.Equal(1, (int)fields[4]["bTableType"]);
            Assert.Contains(ScreenData.Get(client, "ModuleTypes"), s => (int)s["Id"] == 59001);
        }
    }
}
