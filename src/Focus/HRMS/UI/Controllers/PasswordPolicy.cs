namespace Focus.HRMS.UI.Controllers
{
    /// <summary>
    /// The password policies as the HRMS screens reach them: Focus.Security.BL.PasswordPolicy.
    /// </summary>
    public class PasswordPolicy : Focus.Security.BL.PasswordPolicy
    {
    }
}
