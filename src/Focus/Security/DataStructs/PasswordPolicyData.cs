namespace Focus.Security.DataStructs
{
    /// <summary>
    /// A password policy: the complexity rule (1 to 6, see UsersModel.PassowrdComplexity), the minimum length, and
    /// the lock-out after invalid attempts.
    /// </summary>
    public class PasswordPolicyData
    {
        public int PolicyID { get; set; }

        public string PolicyName { get; set; }

        public int PwdComplexity { get; set; }

        public int MinimumPwdLength { get; set; }

        /// <summary>
        /// The minutes a user stays locked out after too many invalid attempts.
        /// </summary>
        public int LockOutPeriod { get; set; }

        public int NoOfInvalidAttempts { get; set; }
    }
}
