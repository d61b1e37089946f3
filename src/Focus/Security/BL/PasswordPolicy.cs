/*
 * Reads and writes a company's password policies in mSec_PasswordPolicy, looking up the company's
 * code from its id before each query. Loading maps each row to a PasswordPolicyData, ordered by
 * id. Saving first creates a row when PolicyID is 0, then updates every setting.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.Security.DataStructs;
using System.Linq;

namespace Focus.Security.BL
{
    /// <summary>
    /// The password policies of a company (mSec_PasswordPolicy).
    /// </summary>
    public class PasswordPolicy : IPwdPolicy
    {
        public PasswordPolicyData[] LoadPasswordPolicy(int iCompanyId)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCodeById(iCompanyId), "select * from mSec_PasswordPolicy order by iPolicyId")
                .Select(p => new PasswordPolicyData
                {
                    PolicyID = Helper.GetIntValue(p["iPolicyId"]),
                    PolicyName = Helper.GetStringValue(p["sPolicyName"]),
                    PwdComplexity = Helper.GetIntValue(p["iPwdComplexity"]),
                    MinimumPwdLength = Helper.GetIntValue(p["iMinimumPwdLength"]),
                    LockOutPeriod = Helper.GetIntValue(p["iLockOutPeriod"]),
                    NoOfInvalidAttempts = Helper.GetIntValue(p["iNoOfInvalidAttempts"]),
                }).ToArray();
        }

        int IPwdPolicy.SavePasswordPolicy(PasswordPolicyData policy, int iCompanyId)
        {
            string sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
            int iPolicyId = policy.PolicyID;
            if (iPolicyId == 0)
            {
                // A new policy takes the next id after the current maximum, which is 1 for an
                // empty table. It is inserted with just its name, and the update below fills in
                // the rest, so both paths end in the same write.
                iPolicyId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode, "select isnull(max(iPolicyId), 0) + 1 as iPolicyId from mSec_PasswordPolicy")[0]["iPolicyId"]);
                CommonMethodsRepository.Query(sCompanyCode, "insert into mSec_PasswordPolicy (iPolicyId, sPolicyName) values (@p0, @p1)", iPolicyId, policy.PolicyName);
            }
            CommonMethodsRepository.Query(sCompanyCode,
                @"update mSec_PasswordPolicy set sPolicyName = @p1, iPwdComplexity = @p2, iMinimumPwdLength = @p3, iLockOutPeriod = @p4,
                iNoOfInvalidAttempts = @p5 where iPolicyId = @p0",
                iPolicyId, policy.PolicyName, policy.PwdComplexity, policy.MinimumPwdLength, policy.LockOutPeriod, policy.NoOfInvalidAttempts);
            // Returns the id written; for a new policy that is the one just allocated, since
            // policy.PolicyID is left as 0.
            return iPolicyId;
        }
    }
}
