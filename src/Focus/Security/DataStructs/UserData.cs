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
    }
}
