using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HrmsApi.Tests
{
    /// <summary>
    /// Starts the site as the README does (site.sh start --fresh) for the tests, and stops it after them.
    /// </summary>
    public sealed class SiteFixture : IDisposable
    {
        public readonly string Root;
        public readonly string BaseUrl;

        public SiteFixture()
        {
            Root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(Root, "site.sh")))
                Root = Path.GetDirectoryName(Root);
            BaseUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("HTTP_PORT") ?? "8080") + "/";
            Site("start --fresh");
        }

        public void Dispose() => Site("stop");

        private void Site(string arguments)
        {
            using var process = Process.Start(new ProcessStartInfo("bash", "site.sh " + arguments) { WorkingDirectory = Root });
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        private XElement WebConfig(string section) => XDocument.Load(Path.Combine(Root, "src", "Web.config")).Descendants(section).Single();

        /// <summary>A setting of Web.config; a path under ~/ is made absolute.</summary>
        public string AppSetting(string key)
        {
            string value = WebConfig("appSettings").Elements("add").Single(e => (string)e.Attribute("key") == key).Attribute("value").Value;
            return value.StartsWith("~/") ? Path.Combine(Root, "src", value.Substring(2)) : value;
        }

        /// <summary>The connection string the site uses, on the database of the given company.</summary>
        public string ConnectionString(string companyCode) =>
            new SqlConnectionStringBuilder(WebConfig("connectionStrings").Elements("add")
                .Single(e => (string)e.Attribute("name") == "DefaultConnection").Attribute("connectionString").Value) { InitialCatalog = "Focus8" + companyCode }.ConnectionString;

        /// <summary>Runs SQL on the company's database, the arguments as @p0, @p1 …, and returns the first value it reads.</summary>
        public object Sql(string companyCode, string sql, params object[] args)
        {
            using var connection = new SqlConnection(ConnectionString(companyCode));
            using var command = new SqlCommand(sql, connection);
            for (int i = 0; i < args.Length; i++)
                command.Parameters.AddWithValue("@p" + i, args[i] ?? DBNull.Value);
            connection.Open();
            return command.ExecuteScalar();
        }

        public string LogText() => File.ReadAllText(Path.Combine(Root, "src", "App_Data", "Logs", "HrmsApi.log"));

        /// <summary>A client with its own session cookie.</summary>
        public HttpClient Client() =>
            new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(BaseUrl) };

        /// <summary>Logs the client in through POST /Authorize and returns the answer.</summary>
        public static JObject Authorize(HttpClient client, string username, string password, string companycode, bool isEssLogin = false) =>
            Json(client.PostAsync("Authorize", new StringContent(
                new JObject { ["username"] = username, ["password"] = password, ["companycode"] = companycode, ["IsEssLogin"] = isEssLogin }.ToString(),
                System.Text.Encoding.UTF8, "application/json")).Result);

        public static JObject Json(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JObject.Parse(response.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// A password as the site keeps an ERP user's (Focus.Security.BL.Encryption): AES with the machineKey decryptionKey
        /// of Web.config, a random IV before the cipher text, in base64.
        /// </summary>
        public string Encrypt(string password)
        {
            using var aes = Aes.Create();
            aes.Key = Convert.FromHexString((string)WebConfig("machineKey").Attribute("decryptionKey"));
            return Convert.ToBase64String(aes.IV.Concat(aes.EncryptCbc(Encoding.UTF8.GetBytes(password), aes.IV)).ToArray());
        }

        /// <summary>A client logged in to the company as its ERP user userId, put in with the given values when missing.</summary>
        public HttpClient ErpClient(string companyCode, int userId, string loginName, string password, int roleId)
        {
            Sql(companyCode, "insert into mSec_Users (iUserId, sLoginName, sPassword, iRoleId) select @p0, @p1, @p2, @p3 where not exists (select 1 from mSec_Users where iUserId = @p0)",
                userId, loginName, Encrypt(password), roleId);
            var client = Client();
            Assert.Equal(1, (int)Authorize(client, loginName, password, companyCode)["status"]);
            return client;
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<SiteFixture> { }
}
