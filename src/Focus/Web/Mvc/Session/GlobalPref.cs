namespace Focus.Web.Mvc.Session
{
    /// <summary>
    /// The preferences of a logged-in session.
    /// </summary>
    public class GlobalPref
    {
        public int CompId { get; set; }

        public string CompName { get; set; }

        public int UserId { get; set; }

        public string UserName { get; set; }

        public int EmpId { get; set; }

        public int iRoleId { get; set; }

        public int LanguageId { get; set; }

        public string SessionId { get; set; }

        public int LogId { get; set; }

        public bool IsLoginFromFocus { get; set; }

        /// <summary>
        /// 0 for a login of an ERP user, 1 for a self-service employee.
        /// </summary>
        public int IsLoginFrom { get; set; }

        public string ThemeName { get; set; }
    }
}
