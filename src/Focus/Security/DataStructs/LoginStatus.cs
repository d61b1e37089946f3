namespace Focus.Security.DataStructs
{
    /// <summary>
    /// How a login ended; a LoginStruct that no login has answered yet holds none of these.
    /// </summary>
    public enum LoginStatus
    {
        SuccessfulLogin = 1,
        WrongPassword = 2,
        UserNotFound = 3,
    }
}
