namespace Focus.HRMS.UI.Controllers
{
    /// <summary>
    /// The ERP users as the HRMS screens reach them: Focus.Security.BL.Users.
    /// </summary>
    public class Users : Focus.Security.BL.Users
    {
    }
}
