namespace Focus.HRMS.UI.Controllers
{
    /// <summary>
    /// The security roles as the HRMS screens reach them: Focus.Security.BL.Roles.
    /// </summary>
    public class Roles : Focus.Security.BL.Roles
    {
    }
}
