using Newtonsoft.Json;
using System.Text;
using System.Web;
using System.Web.Security;

namespace Focus.HRMS.DS
{
    public class TokenHelper
    {
        private const string Purpose = "ApiToken";

        /// <summary>
        /// The token: the ApiTokenDS as JSON, encrypted and signed with the site's machine key, URL-safe.
        /// </summary>
        public string Api_GenerateToken(ApiTokenDS apiTokenDS)
        {
            byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(apiTokenDS));
            return HttpServerUtility.UrlTokenEncode(MachineKey.Protect(data, Purpose));
        }
    }
}
