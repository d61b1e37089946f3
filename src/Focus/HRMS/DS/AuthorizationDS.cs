namespace Focus.HRMS.DS
{
    /// <summary>
    /// A level of a module's approval flow and its authoriser: a user (iUserTypeId 1) or a role (2).
    /// </summary>
    public class AuthorizationDS
    {
        public int iModuleId { get; set; }

        public int iLevel { get; set; }

        public int iUserTypeId { get; set; }

        public int iUserId { get; set; }

        /// <summary>
        /// The authoriser's name, when read.
        /// </summary>
        public string sUserName { get; set; }
    }
}
