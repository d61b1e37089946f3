namespace Focus.Web.Mvc.Session
{
    /// <summary>
    /// Where the logged-in sessions are kept.
    /// </summary>
    public abstract class SessionProvider
    {
        /// <summary>
        /// Binds the request to the session kept under the given id, and returns that id.
        /// </summary>
        public abstract string GetSessionID(string sSessionId);
    }
}
