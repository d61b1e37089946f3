using Focus.Security.BL;
using Focus.Security.DataStructs;
using System.Collections.Generic;

namespace Focus8W.Areas.Security.Models
{
    /// <summary>
    /// What the profile screen shows: the profiles' names, the actions and the menus.
    /// </summary>
    public class DisplayProfileData
    {
        public List<string> lstProfile { get; set; }

        public List<MenuValues> lstmenuValues { get; set; }

        public List<Users.UserMenus> lstMenu { get; set; }
    }
}
