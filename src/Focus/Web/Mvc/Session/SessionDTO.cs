using Focus.HRMS.DS.Repository;
using System.Collections.Generic;

namespace Focus.Web.Mvc.Session
{
    /// <summary>
    /// A logged-in session: who logged in to which company, and the company's payroll preferences.
    /// </summary>
    public class SessionDTO
    {
        public GlobalPref globalPref { get; set; }

        public string sSessionId { get; set; }

        public int LoginID { get; set; }

        public string User { get; set; }

        public string CompanyCode { get; set; }

        /// <summary>
        /// The company's payroll preferences (iCategoryId, iFieldId, iValue), loaded at login.
        /// </summary>
        public List<RowValue> lstPayPreferences { get; set; }
    }
}
