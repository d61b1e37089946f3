using System.Web;

namespace Focus.Web.Mvc.Session
{
    public class SessionContext
    {
        /// <summary>
        /// Drops the logged-in session kept under the given id.
        /// </summary>
        public void RemoveSession(string sSessionId)
        {
            HttpContext.Current.Session.Remove(sSessionId);
        }
    }
}
