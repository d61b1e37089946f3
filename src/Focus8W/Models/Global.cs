using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Configuration;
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

        /// <summary>
        /// The text of the resource in the session's language (cCore_Resources), or null when it has none.
        /// </summary>
        public string GetResourceKeyValue(string sKey)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select sValue from cCore_Resources where sKey = @p0 and iLanguageId = @p1", sKey, Helper.GetLanguageId);
            return rows.Count == 0 ? null : (string)rows[0]["sValue"];
        }

        /// <summary>
        /// The modules implemented, as the flags of Utilities.Modules (setting ModulesImplemented).
        /// </summary>
        public int ModulesImplemented
        {
            get { return Helper.GetIntValue(ConfigurationManager.AppSettings["ModulesImplemented"]); }
        }

        /// <summary>
        /// 1 when the licences are managed by the licence server (setting LMM).
        /// </summary>
        public int iLMM
        {
            get { return Helper.GetIntValue(ConfigurationManager.AppSettings["LMM"]); }
        }

        /// <summary>
        /// 1 when the site runs in the public cloud (setting PublicCloud).
        /// </summary>
        public int iPublicCloud
        {
            get { return Helper.GetIntValue(ConfigurationManager.AppSettings["PublicCloud"]); }
        }
    }
}
