namespace Focus.HRMS.DS
{
    /// <summary>
    /// A list layout (iViewType) of a screen that a role may see.
    /// </summary>
    public class SecurityList
    {
        /// <summary>
        /// The role, as its name and id: "name|id".
        /// </summary>
        public string iRoleId { get; set; }

        public int iScreenId { get; set; }

        public int iViewType { get; set; }
    }
}
