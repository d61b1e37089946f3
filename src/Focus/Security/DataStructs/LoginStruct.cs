namespace Focus.Security.DataStructs
{
    /// <summary>
    /// The result of a login, handed on in the token.
    /// </summary>
    public class LoginStruct
    {
    }
}
