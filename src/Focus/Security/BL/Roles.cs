/*
 * Manages a company's roles, profiles and menus through queries against the company database found
 * from its id. A role links profiles (tuPay_Role_Profile), menu actions it adds or excludes
 * (mSec_RoleMenus, told apart by bExclusion), master trees and master restrictions. A profile
 * links the menu actions it grants (tuPay_MenuRights). Saving replaces all of a record's links:
 * the old rows are deleted and the given ones inserted, so the object saved must carry the full
 * set. Loading rebuilds the same shapes, with MenuPermissions grouping action rows per menu.
 */
using Focus.Common.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.Security.DataStructs;
using System.Collections.Generic;
using System.Linq;

namespace Focus.Security.BL
{
    /// <summary>
    /// The roles, profiles and menus of a company (mSec_Roles, mSec_Profiles, cPay_Menus and the tables linking them).
    /// </summary>
    public class Roles
    {
        public MenuItems[] LoadMenuItemDetails(int iCompanyId)
        {
            // Returns all menus as a flat list in id order; callers rebuild the tree from
            // ParentId.
            return CommonMethodsRepository.Query(Helper.GetCompanyCodeById(iCompanyId), "select iMenuId, iParentId, sMenuName from cPay_Menus order by iMenuId")
                .Select(p => new MenuItems { MenuId = Helper.GetIntValue(p["iMenuId"]), ParentId = Helper.GetIntValue(p["iParentId"]), MenuName = Helper.GetStringValue(p["sMenuName"]) })
                .ToArray();
        }

        public bool SaveRole(Role role, int iCompanyId)
        {
            // Saves with role group 0, which the overload writes to iRoleGroup and so replaces any
            // group the role had.
            return SaveRole(role, iCompanyId, 0);
        }

        /// <summary>
        /// Saves a new role (RoleId 0) or the role of RoleId with its profiles, menu additions and exclusions, master
        /// trees and master restrictions; false when another role has the name, or RoleId names no role.
        /// </summary>
        public bool SaveRole(Role role, int iCompanyId, int iRoleGroup)
        {
            string sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
            // The check skips the role's own id, so keeping a role's current name passes.
            if (CommonMethodsRepository.Query(sCompanyCode, "select iRoleId from mSec_Roles where sRoleName = @p0 and iRoleId <> @p1", role.RoleName, role.RoleId).Count > 0)
                return false;
            int iRoleId = role.RoleId;
            if (iRoleId == 0)
            {
                // The new id is the maximum plus one, or 1 for an empty table because isnull turns
                // the null maximum into 0. The row gets only its id and name here; the update
                // below sets the rest.
                iRoleId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode, "select isnull(max(iRoleId), 0) + 1 as iRoleId from mSec_Roles")[0]["iRoleId"]);
                CommonMethodsRepository.Query(sCompanyCode, "insert into mSec_Roles (iRoleId, sRoleName) values (@p0, @p1)", iRoleId, role.RoleName);
            }
            else if (CommonMethodsRepository.Query(sCompanyCode, "select iRoleId from mSec_Roles where iRoleId = @p0", iRoleId).Count == 0)
                return false;
            // One batch updates the role's own columns and then deletes all four kinds of link
            // rows, so the inserts after it leave exactly the links the Role carries. A null
            // collection leaves no links of that kind.
            CommonMethodsRepository.Query(sCompanyCode,
                @"update mSec_Roles set sRoleName = @p1, iPwdPolicyId = @p2, iModulePermission = @p3, iRoleGroup = @p4, iCreatedBy = @p5 where iRoleId = @p0;
                delete from tuPay_Role_Profile where iTransId = @p0;
                delete from mSec_RoleMenus where iRoleId = @p0;
                delete from mSec_RoleMasterTrees where iRoleId = @p0;
                delete from mSec_RoleMasterRestrictions where iRoleId = @p0",
                iRoleId, role.RoleName, role.PwdPolicyId, (int)role.ModulePermission, iRoleGroup, role.CreatedBy);
            // Profiles are linked by ID only; their names are not written.
            foreach (IdNamePair profile in role.Profiles ?? new IdNamePair[0])
                CommonMethodsRepository.Query(sCompanyCode, "insert into tuPay_Role_Profile (iTransId, iProfileId) values (@p0, @p1)", iRoleId, profile.ID);
            // Additions and exclusions share mSec_RoleMenus, with bExclusion false and true;
            // LoadRole splits them again on that flag.
            SaveRoleMenus(sCompanyCode, iRoleId, role.MenuAddition, false);
            SaveRoleMenus(sCompanyCode, iRoleId, role.MenuExclusion, true);
            foreach (MastersTreesType tree in role.MasterTrees ?? new MastersTreesType[0])
                CommonMethodsRepository.Query(sCompanyCode, "insert into mSec_RoleMasterTrees (iRoleId, iMasterTypeId, iTreeId) values (@p0, @p1, @p2)",
                    iRoleId, tree.MasterTypeId, tree.TreeId);
            foreach (MasterPermission master in role.MastersRestriction ?? new MasterPermission[0])
                CommonMethodsRepository.Query(sCompanyCode, "insert into mSec_RoleMasterRestrictions (iRoleId, iMasterTypeId, iMasterId) values (@p0, @p1, @p2)",
                    iRoleId, master.MasterTypeId, master.MasterId);
            return true;
        }

        /// <summary>
        /// Writes one row for each menu and action pair, so menu 5 with actions 1 and 3 gives rows
        /// (role, 5, 1) and (role, 5, 3). A menu with no ActionData leaves no row at all.
        /// </summary>
        private static void SaveRoleMenus(string sCompanyCode, int iRoleId, MenuPermission[] arrMenus, bool bExclusion)
        {
            foreach (MenuPermission menu in arrMenus ?? new MenuPermission[0])
                foreach (IdNamePair action in menu.ActionData ?? new IdNamePair[0])
                    CommonMethodsRepository.Query(sCompanyCode, "insert into mSec_RoleMenus (iRoleId, iMenuId, iActionId, bExclusion) values (@p0, @p1, @p2, @p3)",
                        iRoleId, menu.MenuId, action.ID, bExclusion);
        }

        /// <summary>
        /// The actions that menus may grant.
        /// </summary>
        public IEnumerable<MenuValues> GetMenuValues(int iCompanyId)
        {
            // The query runs on this call; the mapping to MenuValues runs only when the result is
            // enumerated.
            return CommonMethodsRepository.Query(Helper.GetCompanyCodeById(iCompanyId), "select iActionId, sActionName, sCaption from mSec_MenuActions order by iActionId")
                .Select(p => new MenuValues { ActionId = Helper.GetIntValue(p["iActionId"]), ActionName = Helper.GetStringValue(p["sActionName"]), Caption = Helper.GetStringValue(p["sCaption"]) });
        }

        /// <summary>
        /// Saves a new profile (ProfileId 0) or the profile of ProfileId with the actions it grants; an empty string
        /// when saved, otherwise why not.
        /// </summary>
        public string SaveProfile(Profile profile, int iCompanyId)
        {
            string sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
            // This is the same name check as in SaveRole: another profile with the name, other
            // than this one's own id, rejects the save with a message.
            if (CommonMethodsRepository.Query(sCompanyCode, "select iProfileId from mSec_Profiles where sProfileName = @p0 and iProfileId <> @p1", profile.ProfileName, profile.ProfileId).Count > 0)
                return "Profile already exists with this name";
            int iProfileId = profile.ProfileId;
            // For an existing profile the rename and the existence check run in one batch. An
            // empty result means no row has that id, so nothing was renamed.
            if (iProfileId == 0)
            {
                iProfileId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode, "select isnull(max(iProfileId), 0) + 1 as iProfileId from mSec_Profiles")[0]["iProfileId"]);
                CommonMethodsRepository.Query(sCompanyCode, "insert into mSec_Profiles (iProfileId, sProfileName) values (@p0, @p1)", iProfileId, profile.ProfileName);
            }
            else if (CommonMethodsRepository.Query(sCompanyCode, "update mSec_Profiles set sProfileName = @p1 where iProfileId = @p0; select iProfileId from mSec_Profiles where iProfileId = @p0",
                iProfileId, profile.ProfileName).Count == 0)
                return "Profile not found";
            // Rights are deleted and rewritten from MenuPermission only once the id is known to
            // exist, so menus left out lose their rights.
            CommonMethodsRepository.Query(sCompanyCode, "delete from tuPay_MenuRights where iTransId = @p0", iProfileId);
            foreach (MenuPermission menu in profile.MenuPermission ?? new MenuPermission[0])
                foreach (IdNamePair action in menu.ActionData ?? new IdNamePair[0])
                    CommonMethodsRepository.Query(sCompanyCode, "insert into tuPay_MenuRights (iTransId, iMenuId, iActionId) values (@p0, @p1, @p2)", iProfileId, menu.MenuId, action.ID);
            return string.Empty;
        }

        /// <summary>
        /// The profiles with the actions they grant on each menu.
        /// </summary>
        public IEnumerable<Profile> LoadProfiles(int iCompanyId)
        {
            string sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
            // The rights of all profiles are fetched in one query and matched to each profile in
            // memory. The left join keeps a right whose action is unknown, with a null action
            // name.
            List<RowValue> actions = CommonMethodsRepository.Query(sCompanyCode,
                @"select pm.iTransId iProfileId, pm.iMenuId, pm.iActionId, a.sActionName from tuPay_MenuRights pm
                left join mSec_MenuActions a on a.iActionId = pm.iActionId order by pm.iTransId, pm.iMenuId, pm.iActionId");
            // ToList builds the profiles and their rights now, not again on each enumeration.
            return CommonMethodsRepository.Query(sCompanyCode, "select iProfileId, sProfileName from mSec_Profiles order by iProfileId")
                .Select(p => new Profile
                {
                    ProfileId = Helper.GetIntValue(p["iProfileId"]),
                    ProfileName = Helper.GetStringValue(p["sProfileName"]),
                    MenuPermission = MenuPermissions(actions.Where(a => Helper.GetIntValue(a["iProfileId"]) == Helper.GetIntValue(p["iProfileId"]))),
                }).ToList();
        }

        private static MenuPermission[] MenuPermissions(IEnumerable<RowValue> actions)
        {
            // Groups rows by menu id in the order each menu first appears, so rows for menu 4 with
            // actions 2 and 7 become one MenuPermission holding both actions. Callers pass rows
            // sorted by menu and action, so that order carries through.
            return actions.GroupBy(a => Helper.GetIntValue(a["iMenuId"]))
                .Select(g => new MenuPermission
                {
                    MenuId = g.Key,
                    ActionData = g.Select(a => new IdNamePair { ID = Helper.GetIntValue(a["iActionId"]), Name = Helper.GetStringValue(a["sActionName"]) }).ToArray(),
                }).ToArray();
        }

        public IEnumerable<IdNamePair> GetRoleIdNames(int iCompanyId)
        {
            return GetRoleIdNames(iCompanyId, "select iRoleId, sRoleName from mSec_Roles order by iRoleId");
        }

        /// <summary>
        /// The roles with the CRM flag (2) of their module permission.
        /// </summary>
        public IEnumerable<IdNamePair> GetCRMRoles(int iCompanyId)
        {
            // This is a bitwise and: an iModulePermission of 3 (binary 11) has bit 2 set and is
            // included, while 1 is not; null counts as 0.
            return GetRoleIdNames(iCompanyId, "select iRoleId, sRoleName from mSec_Roles where isnull(iModulePermission, 0) & 2 = 2 order by iRoleId");
        }

        /// <summary>
        /// Both role lists use this helper, so their queries must return iRoleId and sRoleName.
        /// </summary>
        private static IEnumerable<IdNamePair> GetRoleIdNames(int iCompanyId, string sQuery)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCodeById(iCompanyId), sQuery)
                .Select(p => new IdNamePair { ID = Helper.GetIntValue(p["iRoleId"]), Name = Helper.GetStringValue(p["sRoleName"]) });
        }

        public IEnumerable<string> GetProfileNames(int iCompanyId)
        {
            // The names keep the id order of GetProfileIdNames.
            return GetProfileIdNames(iCompanyId).Select(p => p.Name);
        }

        public IdNamePair[] GetProfileIdNames(int iCompanyId)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCodeById(iCompanyId), "select iProfileId, sProfileName from mSec_Profiles order by iProfileId")
                .Select(p => new IdNamePair { ID = Helper.GetIntValue(p["iProfileId"]), Name = Helper.GetStringValue(p["sProfileName"]) }).ToArray();
        }

        /// <summary>
        /// The role with its profiles, menu additions and exclusions, master trees, master restrictions and the name of
        /// its password policy; null when there is no such role.
        /// </summary>
        public Role LoadRole(int iRoleId, int iCompanyId)
        {
            string sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
            // The left join keeps a role whose iPwdPolicyId names no policy, giving a null policy
            // name; only the first row is read.
            List<RowValue> roles = CommonMethodsRepository.Query(sCompanyCode,
                "select r.*, p.sPolicyName from mSec_Roles r left join mSec_PasswordPolicy p on p.iPolicyId = r.iPwdPolicyId where r.iRoleId = @p0", iRoleId);
            if (roles.Count == 0)
                return null;
            // Menu rows are fetched once and split on bExclusion into additions and exclusions.
            List<RowValue> menus = CommonMethodsRepository.Query(sCompanyCode,
                @"select rm.iMenuId, rm.iActionId, rm.bExclusion, a.sActionName from mSec_RoleMenus rm
                left join mSec_MenuActions a on a.iActionId = rm.iActionId where rm.iRoleId = @p0 order by rm.iMenuId, rm.iActionId", iRoleId);
            // The (byte) cast keeps only the low 8 bits of iModulePermission. The inner join on
            // profiles drops links to profiles missing from mSec_Profiles.
            return new Role
            {
                RoleId = iRoleId,
                RoleName = Helper.GetStringValue(roles[0]["sRoleName"]),
                PwdPolicyId = Helper.GetIntValue(roles[0]["iPwdPolicyId"]),
                PasswordPolicyName = Helper.GetStringValue(roles[0]["sPolicyName"]),
                ModulePermission = (byte)Helper.GetIntValue(roles[0]["iModulePermission"]),
                CreatedBy = Helper.GetIntValue(roles[0]["iCreatedBy"]),
                Profiles = CommonMethodsRepository.Query(sCompanyCode,
                    "select p.iProfileId, p.sProfileName from tuPay_Role_Profile rp inner join mSec_Profiles p on p.iProfileId = rp.iProfileId where rp.iTransId = @p0 order by p.iProfileId", iRoleId)
                    .Select(p => new IdNamePair { ID = Helper.GetIntValue(p["iProfileId"]), Name = Helper.GetStringValue(p["sProfileName"]) }).ToArray(),
                MenuAddition = MenuPermissions(menus.Where(p => !Helper.GetBoolValue(p["bExclusion"]))),
                MenuExclusion = MenuPermissions(menus.Where(p => Helper.GetBoolValue(p["bExclusion"]))),
                MasterTrees = CommonMethodsRepository.Query(sCompanyCode, "select iMasterTypeId, iTreeId from mSec_RoleMasterTrees where iRoleId = @p0", iRoleId)
                    .Select(p => new MastersTreesType { MasterTypeId = Helper.GetIntValue(p["iMasterTypeId"]), TreeId = Helper.GetIntValue(p["iTreeId"]) }).ToArray(),
                MastersRestriction = CommonMethodsRepository.Query(sCompanyCode, "select iMasterTypeId, iMasterId from mSec_RoleMasterRestrictions where iRoleId = @p0", iRoleId)
                    .Select(p => new MasterPermission { MasterTypeId = Helper.GetIntValue(p["iMasterTypeId"]), MasterId = Helper.GetIntValue(p["iMasterId"]) }).ToArray(),
            };
        }
    }
}
