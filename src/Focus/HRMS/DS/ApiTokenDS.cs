namespace Focus.HRMS.DS
{
    /// <summary>
    /// What an API token is made of.
    /// </summary>
    public class ApiTokenDS
    {
        public string username { get; set; }

        public string password { get; set; }

        public string companycode { get; set; }

        public string sSessionId { get; set; }

        /// <summary>
        /// Minutes the token is valid for.
        /// </summary>
        public string ExpiresIn { get; set; }
    }
}
