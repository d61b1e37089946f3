namespace Focus.Security.DataStructs
{
    /// <summary>
    /// The result of a login, handed on in the token.
    /// </summary>
    public class LoginStruct
    {
        public LoginStatus Status { get; set; }

        /// <summary>
        /// The id of the user who logged in.
        /// </summary>
        public int iLoginId { get; set; }

        /// <summary>
        /// The login name the user is known by.
        /// </summary>
        public string strLoginAbbr { get; set; }

        /// <summary>
        /// The id of the login's record in the login log.
        /// </summary>
        public int iLogId { get; set; }

        public string SessionId { get; set; }
    }
}
