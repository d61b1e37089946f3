using Focus.Common.DataStructs;

namespace Focus.Security.DataStructs
{
    /// <summary>
    /// A role: its profiles, the menus added to or excluded from them, its password policy and the masters it is
    /// restricted to.
    /// </summary>
    public class Role
    {
        public int RoleId { get; set; }

        public string RoleName { get; set; }

        public IdNamePair[] Profiles { get; set; }

        public MenuPermission[] MenuAddition { get; set; }

        public MenuPermission[] MenuExclusion { get; set; }

        public MastersTreesType[] MasterTrees { get; set; }

        public MasterPermission[] MastersRestriction { get; set; }

        public int PwdPolicyId { get; set; }

        public string PasswordPolicyName { get; set; }

        /// <summary>
        /// The module permission flags of ModulePermission.SetModulePermission.
        /// </summary>
        public byte ModulePermission { get; set; }

        public int CreatedBy { get; set; }
    }
}
