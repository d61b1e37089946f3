using System.Collections.Generic;
using System.Linq;

namespace Focus.Security.DataStructs
{
    /// <summary>
    /// Works out a role's module permission flags from the menus it is granted.
    /// </summary>
    public class ModulePermission
    {
        private const int GeneralOptions = 1;
        private const int SecurityOptions = 2;

        /// <summary>
        /// True when a menu of the tree under iMenuId (the menu included) has granted actions among the additions and
        /// is not among the exclusions.
        /// </summary>
        public bool GetModulePermission(int iMenuId, MenuPermission[] arrAdditions, MenuPermission[] arrExclusions, MenuItems[] arrAllMenus)
        {
            HashSet<int> tree = new HashSet<int> { iMenuId };
            Queue<int> pending = new Queue<int>(tree);
            while (pending.Count > 0)
            {
                int iParentId = pending.Dequeue();
                foreach (MenuItems child in arrAllMenus.Where(p => p.ParentId == iParentId))
                    if (tree.Add(child.MenuId))
                        pending.Enqueue(child.MenuId);
            }
            HashSet<int> excluded = new HashSet<int>((arrExclusions ?? new MenuPermission[0]).Select(p => p.MenuId));
            return (arrAdditions ?? new MenuPermission[0]).Any(p => tree.Contains(p.MenuId) && !excluded.Contains(p.MenuId)
                && p.ActionData != null && p.ActionData.Length > 0);
        }

        /// <summary>
        /// The flags of a role: 1 for the general options, 2 for security.
        /// </summary>
        public int SetModulePermission(bool bGeneralOptions, bool bSecurityOptions)
        {
            return (bGeneralOptions ? GeneralOptions : 0) | (bSecurityOptions ? SecurityOptions : 0);
        }
    }
}
