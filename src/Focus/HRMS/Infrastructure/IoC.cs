namespace Focus.HRMS.Infrastructure
{
    /// <summary>
    /// The names the Factory knows the shared objects by.
    /// </summary>
    public static class IoC
    {
        public const string CommonMethodsRepository = "CommonMethodsRepository";
    }
}
