namespace Focus.Security.DataStructs
{
    /// <summary>
    /// A menu of the menu tree.
    /// </summary>
    public class MenuItems
    {
        public int MenuId { get; set; }

        /// <summary>
        /// The menu above this one; 0 for a menu at the top.
        /// </summary>
        public int ParentId { get; set; }

        public string MenuName { get; set; }
    }
}
