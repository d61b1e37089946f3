using System.Web;

namespace Focus.Web.Mvc.Session
{
    /// <summary>
    /// The request's view of the logged-in session: the SessionDTO held in the ASP.NET session under sSessionId.
    /// </summary>
    public static class FAppContext
    {
        private const string SessionIdKey = "FAppContext.sSessionId";

        public static SessionProvider sessionProvider { get; set; }

        /// <summary>
        /// The id the SessionDTO is kept under; the ASP.NET session's id unless the request set another.
        /// </summary>
        public static string sSessionId
        {
            get { return HttpContext.Current.Items[SessionIdKey] as string ?? HttpContext.Current.Session.SessionID; }
            set { HttpContext.Current.Items[SessionIdKey] = value; }
        }

        public static SessionDTO sessionDTO
        {
            get { return HttpContext.Current.Session[sSessionId] as SessionDTO; }
        }

        public static SessionContext sessionContext
        {
            get { return new SessionContext(); }
        }
    }
}
