namespace Focus.Security.DataStructs
{
    /// <summary>
    /// Where a login comes from, as recorded in the login log.
    /// </summary>
    public enum LoginFrom
    {
        WebService = 2,
    }
}
