namespace Focus.Web.Mvc.Session
{
    /// <summary>
    /// Keeps the logged-in sessions in the ASP.NET session state.
    /// </summary>
    public class WebSessionProvider : SessionProvider
    {
        public override string GetSessionID(string sSessionId)
        {
            FAppContext.sSessionId = sSessionId;
            return sSessionId;
        }
    }
}
