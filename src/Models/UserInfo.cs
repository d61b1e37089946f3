using System.Web;

namespace HrmsApi.Models
{
    /// <summary>
    /// expiresIn is an int here, but GenerateToken sends it as a string.
    /// </summary>
    public class UserInfo
    {
        public string userId { get; set; }
        public string ccode { get; set; }
        public string clientId { get; set; }
        /// <summary>
        /// ExpiresIn is the duration for which the access_token is valid.
        /// </summary>
        public int expiresIn { get; set; }
    }
}
