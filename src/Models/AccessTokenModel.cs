namespace HrmsApi.Models
{
    using System.Web;

    /// <summary>
    /// Access Token Model
    /// </summary>
    public class AccessTokenModel : ResponseModel
    {
        /// <summary>
        /// AccessToken and ErrorMsg stay null until the caller sets them.
        /// </summary>
        public AccessTokenModel()
        {
        }

        /// <summary>
        /// Gets or sets access token
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// Gets or sets error message
        /// </summary>
        public string ErrorMsg { get; set; }
    }
}
