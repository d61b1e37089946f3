using Focus.Common.DataStructs;

namespace Focus.Security.DataStructs
{
    /// <summary>
    /// An ERP user.
    /// </summary>
    public class UserData
    {
        /// <summary>
        /// The user's role (ID).
        /// </summary>
        public IdNamePair ERPRole { get; set; }

        /// <summary>
        /// The user's id; a group's id negated in the lists of groups and users.
        /// </summary>
        public int UserID { get; set; }

        public string LoginName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The user's password policy; 0 for a group.
        /// </summary>
        public int PasswordPolicy { get; set; }

        public byte[] UserPhoto { get; set; }

        public string Email { get; set; }

        public string EmailPwd { get; set; }

        public string Mobile { get; set; }

        public string Phone { get; set; }

        public string DomainUser { get; set; }

        public DomainRestriction[] DomainRestrictions { get; set; }

        public string SecurityQues { get; set; }

        public string SecurityAnswer { get; set; }

        public UserPOSData POSData { get; set; }

        /// <summary>
        /// The lock-out period of the user's password policy, in minutes.
        /// </summary>
        public int LockedTill { get; set; }

        public int NoOfInvalidAttempts { get; set; }

        public int[] AssignedRoleIds { get; set; }

        /// <summary>
        /// The group the user belongs to (ID).
        /// </summary>
        public IdNamePair GroupData { get; set; }
    }
}
