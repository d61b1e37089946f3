/*
 * Tests the field customisation endpoints of company 010, mostly for module 51001. Field creates a
 * field, or updates the one given by iTransId, and places it on the module's default layout while
 * deleting that layout's cached file. FieldCustomization fetches a field with its rules and
 * numbering, or on POST deletes it unless it is still placed on a layout. FieldValidation checks a
 * name within a module, and LoadFieldModules lists customisable modules and a module's field
 * groups. MasterCustomization adds, changes and drops extra columns of a master's own table. Each
 * test logs in as its own ERP user and seeds fields with InsertField.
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
    public class FieldCustomisationTests
    {
        private readonly SiteFixture site;

        public FieldCustomisationTests(SiteFixture site) => this.site = site;

        /// <summary>A client logged in to company 010 as a new ERP user of the given id.</summary>
        private HttpClient Login(int userId) => site.ErpClient("010", userId, "fields" + userId, "pw", 4);

        /// <summary>
        /// Sends no body, so every argument of these endpoints goes in the query string; Result
        /// blocks until the answer is parsed.
        /// </summary>
        private static JObject Post(HttpClient client, string url) => SiteFixture.Json(client.PostAsync(url, null).Result);

        /// <summary>
        /// Same as Post, but as a GET.
        /// </summary>
        private static JObject Get(HttpClient client, string url) => SiteFixture.Json(client.GetAsync(url).Result);

        /// <summary>A field of module 51001 with its module field group, not placed on any layout.</summary>
        private void InsertField(int fieldId, string name, int groupId = 10001) =>
            site.Sql("010", "insert into cCore_Fields (iFieldId, sFieldName, sCaption, iDataTypeId) values (@p0, @p1, @p1, 8);"
                + "insert into vPay_Fields (iFieldId, iTypeId, bTableType) values (@p0, 51001, 0);"
                + "insert into cPay_FieldInfo (iFieldId, iGroupId, iFieldOrder) values (@p0, @p2, 1)", fieldId, name, groupId);

        [Fact]
        public void FieldIsCreatedOnTheModulesDefaultLayoutAndUpdatedWithItsTransId()
        {
            var client = Login(10001);
            // Layout 10001 is the default form layout of module 51001 and has two page groups,
            // 10001 and 10002.
            site.Sql("010", "insert into cPay_Layout (iLayoutId, iLayoutType, iModuleId, sLayoutName, bIsDefault) values (10001, 2, 51001, 'Loan form', 1);"
                + "insert into cPay_PageViewGroups (iGroupId, iLayoutId, sGroupName, sCaption) values (10001, 10001, 'General', 'General'), (10002, 10001, 'Other', 'Other')");
            // A field of the same module field group already sits in group 10002, so the new field goes below it there.
            InsertField(10998, "sLoanNo");
            // The existing field sits in group 10002 at row 0, column 0 with a size of one cell.
            site.Sql("010", "insert into cPay_PageViewField (iLayoutId, iGroupId, iFieldId, bTableType, iRowIndex, iColIndex, iRowSpan, iColSpan) values (10001, 10002, 10998, 0, 0, 0, 1, 1)");
            // The cache file name joins the company code, "HcmData_" and the layout id; a stale
            // file is written so the test can check that saving a field deletes it.
            string cache = Path.Combine(site.Root, "src", "App_Data", "Cache");
            Directory.CreateDirectory(cache);
            File.WriteAllText(Path.Combine(cache, "010HcmData_10001.gz"), "old");

            // iGroupId 10001 is the module field group that sLoanNo also belongs to. ControlType 3
            // is stored as iDisplayControlType, as the assertions below check.
            var created = Post(client, "Field?iGroupId=10001&sCaption=Loan%20Amount&Name=LoanAmount&DataTypeId=8&ControlType=3&MinSize=2&MaxSize=40&iModuleId=51001&iDisplayType=1");

            Assert.Equal(1, (int)created["status"]);
            Assert.Equal("Success", (string)created["Message"]);
            int fieldId = Convert.ToInt32(site.Sql("010", "select iFieldId from cCore_Fields where sFieldName = 'LoanAmount'"));
            Assert.Equal(51001, Convert.ToInt32(site.Sql("010", "select iTypeId from vPay_Fields where iFieldId = @p0", fieldId)));
            Assert.Equal(3, Convert.ToInt32(site.Sql("010", "select iDisplayControlType from cPay_FieldInfo where iFieldId = @p0", fieldId)));
            // Reads one column of the new field's placement on layout 10001.
            int Placed(string column) => Convert.ToInt32(site.Sql("010", $"select {column} from cPay_PageViewField where iLayoutId = 10001 and iFieldId = @p0", fieldId));
            // The new field follows its group mate: same page group 10002, next row 1, column 0.
            Assert.Equal(new[] { 10002, 1, 0 }, new[] { Placed("iGroupId"), Placed("iRowIndex"), Placed("iColIndex") });
            Assert.False(File.Exists(Path.Combine(cache, "010HcmData_10001.gz")));

            // With data type 0 the minimum size becomes the minimum value.
            var updated = Post(client, $"Field?iGroupId=10001&sCaption=Loan%20Sum&Name=LoanSum&DataTypeId=0&ControlType=2&MinSize=5&iTransId={fieldId}&iModuleId=51001");

            Assert.Equal("Success", (string)updated["Message"]);
            // With iTransId the existing field is renamed in place, so its id stays the same.
            Assert.Equal("LoanSum", site.Sql("010", "select sFieldName from cCore_Fields where iFieldId = @p0", fieldId));
            // MinSize=5 with DataTypeId=0 lands in dMinimumValue as 5.
            Assert.Equal(5m, Convert.ToDecimal(site.Sql("010", "select dMinimumValue from cPay_FieldInfo where iFieldId = @p0", fieldId)));
            // Updating must not place the field a second time.
            Assert.Equal(1, Convert.ToInt32(site.Sql("010", "select count(*) from cPay_PageViewField where iFieldId = @p0", fieldId)));
        }

        [Fact]
        public void FieldCustomizationFetchesTheFieldWithItsRulesAndNumbering()
        {
            var client = Login(10002);
            InsertField(10200, "sVehicle");
            // Two rules are stored out of order: rule 2 compares filter column 10201 "iDriver"
            // with a master value, and rule 1 compares CurrentDate with the value 5. Master type
            // 3001 maps to mPay_Employee, where 10201 is "Driver Ravi".
            site.Sql("010", "update cPay_FieldInfo set iDisplayControlType = 4 where iFieldId = 10200;"
                + "insert into cPay_FieldMasterTable (iFieldId, iRuleNo, iConjunction, iFilterOnColumn, sFilterOnColumnName, iOperator, iCompareWith, sFilterField)"
                + " values (10200, 2, 1, 10201, 'iDriver', 1, 2, '10201'), (10200, 1, 0, 1, 'CurrentDate', 3, 1, '5');"
                + "insert into cPay_ModuleFieldsIncrement (iFieldId, sPrefix, iStartNumber) values (10200, 'VH', 100);"
                + "insert into cCore_MasterTypes (iMasterTypeId, sTableName) values (3001, 'mPay_Employee');"
                + "insert into mPay_Employee (iMasterId, sName) values (10201, 'Driver Ravi')");

            // records is a single object for the field, not a list.
            var field = Get(client, "FieldCustomization?recordId=10200")["records"];

            Assert.Equal("sVehicle", (string)field["FieldDS"]["fieldInfoDS"]["sFieldName"]);
            Assert.Equal(10200, (int)field["FieldDS"]["iTransId"]);
            Assert.Equal(4, (int)field["DisplayControlType"]);
            Assert.Equal("VH", (string)field["moduleIncrementList"][0]["modulefieldsincrementDS"]["sPrefix"]);
            var rules = field["rulesConditionsDetailsDS"];
            // Rule 1 comes first although it was inserted second, so rules are ordered by rule
            // number. Ids come back as "Name|id" pairs.
            Assert.Equal(new[] { "CurrentDate|1", "GreaterThan|3", "5" }, new[] { (string)rules[0]["iFieldId"], (string)rules[0]["iOperatorId"], (string)rules[0]["sValue"] });
            // A rule compared with a master shows the master's name, and a filter column that is no date shows its master too.
            Assert.Equal(new[] { "And|1", "Driver Ravi", "Master|2", "Driver Ravi" },
                new[] { (string)rules[1]["iConjunction"], (string)rules[1]["iFieldId"], (string)rules[1]["iCompareWith"], (string)rules[1]["sValue"] });
        }

        [Fact]
        public void FieldCustomizationRemovesAFieldButKeepsOneStillPlacedOnALayout()
        {
            var client = Login(10003);
            InsertField(10300, "sSpare");
            InsertField(10301, "sPlaced");
            // 10300 gets a rule row, which the delete must also remove; 10301 is placed on a
            // layout.
            site.Sql("010", "insert into cPay_FieldMasterTable (iFieldId, iRuleNo, iConjunction, iFilterOnColumn, iOperator, iCompareWith, sFilterField) values (10300, 1, 0, 1, 1, 1, 'x');"
                + "insert into cPay_PageViewField (iLayoutId, iGroupId, iFieldId, bTableType, iRowIndex, iColIndex, iRowSpan, iColSpan) values (10300, 10300, 10301, 0, 0, 0, 1, 1)");

            // Status 1 means the unplaced field was deleted; 0 means the placed one was refused.
            Assert.Equal(1, (int)Post(client, "FieldCustomization?screenID=51001&recordId=10300")["status"]);
            Assert.Equal(0, (int)Post(client, "FieldCustomization?screenID=51001&recordId=10301")["status"]);

            // Every row of the deleted field is gone, its rules included.
            foreach (string table in new[] { "cCore_Fields", "vPay_Fields", "cPay_FieldInfo", "cPay_FieldMasterTable" })
                Assert.Equal(0, Convert.ToInt32(site.Sql("010", $"select count(*) from {table} where iFieldId = 10300")));
            // The refused field is still present.
            Assert.Equal(1, Convert.ToInt32(site.Sql("010", "select count(*) from cCore_Fields where iFieldId = 10301")));
        }

        [Fact]
        public void FieldValidationTellsWhetherTheModuleHasAFieldOfThatName()
        {
            var client = Login(10004);
            InsertField(10400, "sChassisNo");

            // The name is sent in upper case and still matches, so the check ignores case.
            Assert.True((bool)Get(client, "FieldValidation?FieldName=SCHASSISNO&iModuleId=51001")["records"]);
            // The same name in another module does not count.
            Assert.False((bool)Get(client, "FieldValidation?FieldName=sChassisNo&iModuleId=51002")["records"]);
        }

        [Fact]
        public void LoadFieldModulesListsTheCustomisableModulesAndAModulesFieldGroupsOfBothKinds()
        {
            var client = Login(10005);
            // Only module 51501 is customisable. Of its groups, type 0 is expected as "Header" and
            // type 1 as "Body". Group 10503 belongs to module 51502 and must not appear.
            site.Sql("010", "insert into cPay_Modules (iModuleId, sModuleName, bFormCustomizable) values (51501, 'Assets', 1), (51502, 'Audit', 0);"
                + "insert into cPay_FieldGroups (iGroupId, iModuleId, bGroupType, iLanguageId, sGroupName) values (10501, 51501, 0, 0, 'Details'), (10502, 51501, 1, 0, 'Lines'), (10503, 51502, 0, 0, 'Elsewhere')");

            // GET without a module answers the module list; POST with iModuleId below answers that
            // module's field groups.
            var modules = Get(client, "LoadFieldModules")["records"]["lstModules"].Select(m => (int)m["ID"]).ToList();
            var groups = Post(client, "LoadFieldModules?iModuleId=51501")["records"];

            Assert.Contains(51501, modules);
            Assert.DoesNotContain(51502, modules);
            Assert.Equal(new[] { "10501 Details Header", "10502 Lines Body" }, groups.Select(g => $"{g["ID"]} {g["Value"]} {g["sID"]}"));
        }

        [Fact]
        public void MasterCustomizationAddsChangesAndRemovesAnExtraFieldOfAMastersTable()
        {
            var client = Login(10006);
            // A real table is created because the endpoint alters it. It is registered as master
            // type 10600, and language 10600 is marked alternate to receive AltCaption.
            site.Sql("010", "create table mCore_Vehicle10600 (iMasterId int not null primary key, sName nvarchar(100));"
                + "insert into cCore_MasterTypes (iMasterTypeId, sTableName) values (10600, 'mCore_Vehicle10600');"
                + "insert into cCore_LanguageSupported (iLanguageId, bAlternate) values (10600, 1)");
            // The body holds the master type and one field's details.
            string Body(string details) => "{\"MasterTypeId\":10600,\"FieldsDetails\":" + details + "}";
            JObject Set(string details) => SiteFixture.Json(client.PostAsync("MasterCustomization",
                new StringContent(Body(details), System.Text.Encoding.UTF8, "application/json")).Result);

            // Without FieldId a new extra field is made, and column sPlate is added to the table,
            // which the insert below needs.
            Assert.Equal("SUCCESS", (string)Set("{\"FieldName\":\"sPlate\",\"Caption\":\"Plate\",\"DataType\":8,\"Size\":20}")["Message"]);
            int fieldId = Convert.ToInt32(site.Sql("010", "select iFieldId from cCore_ExtraFields where iMasterTypeId = 10600"));
            // A row holding a value lets the later drop of the column be checked on a table that
            // has data.
            site.Sql("010", "insert into mCore_Vehicle10600 (iMasterId, sName, sPlate) values (10601, 'Van', 'KA-01')");

            // With FieldId the field is changed. Caption goes to language 0 and AltCaption to the
            // alternate language 10600.
            Assert.Equal("SUCCESS", (string)Set($"{{\"FieldId\":{fieldId},\"Caption\":\"Number plate\",\"AltCaption\":\"Plaque\",\"DefaultValue\":\"NA\"}}")["Message"]);
            Assert.Equal("NA", site.Sql("010", "select sDefaultValue from cCore_ExtraFields where iFieldId = @p0", fieldId));
            Assert.Equal("Number plate", site.Sql("010", "select sCaption from cCore_ExtraFieldCaptions where iFieldId = @p0 and iLanguageId = 0", fieldId));
            Assert.Equal("Plaque", site.Sql("010", "select sCaption from cCore_ExtraFieldCaptions where iFieldId = @p0 and iLanguageId = 10600", fieldId));

            // The first removal succeeds; a second one for the same field answers FAIL.
            Assert.Equal("SUCCESS", (string)Post(client, $"MasterCustomization?iMasterTypeId=10600&iFieldId={fieldId}")["Message"]);
            Assert.Equal("FAIL", (string)Post(client, $"MasterCustomization?iMasterTypeId=10600&iFieldId={fieldId}")["Message"]);
            // The column is dropped from the table itself, so selecting it raises an SqlException.
            Assert.Throws<System.Data.SqlClient.SqlException>(() => site.Sql("010", "select sPlate from mCore_Vehicle10600"));
            Assert.Equal(0, Convert.ToInt32(site.Sql("010", "select count(*) from cCore_ExtraFields where iFieldId = @p0", fieldId)));
        }
    }
}
