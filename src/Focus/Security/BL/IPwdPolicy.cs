using Focus.Security.DataStructs;

namespace Focus.Security.BL
{
    public interface IPwdPolicy
    {
        /// <summary>
        /// Saves a new policy (PolicyID 0) or the policy of PolicyID; returns its id.
        /// </summary>
        int SavePasswordPolicy(PasswordPolicyData policy, int iCompanyId);
    }
}
