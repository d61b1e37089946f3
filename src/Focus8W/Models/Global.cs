using System.Globalization;
using System.Threading;
using System.Web;

namespace Focus8W.Models
{
    /// <summary>
    /// The web application's globals of a request.
    /// </summary>
    public class Global
    {
        /// <summary>
        /// Sets the request's culture to the language chosen at login (the "language" cookie of the response).
        /// </summary>
        public void Init()
        {
            HttpCookie language = HttpContext.Current.Response.Cookies["language"];
            if (!string.IsNullOrEmpty(language.Value))
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language.Value);
        }
    }
}
