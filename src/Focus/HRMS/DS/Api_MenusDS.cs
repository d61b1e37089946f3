namespace Focus.HRMS.DS
{
    /// <summary>
    /// A menu, with its parent (0 at the top) and the screen or report behind it.
    /// </summary>
    public class Api_MenusDS
    {
        public int iMenuId { get; set; }

        public string sMenuName { get; set; }

        public int iParentId { get; set; }

        public int iModuleId { get; set; }
    }
}
