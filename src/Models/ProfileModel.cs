/*
 * Builds and saves security profiles and roles, and reads them back, for the HRMS API. Each public
 * method works out the company id from the current company code with GetCompanyId, then calls the
 * Roles, PasswordPolicy and layout-security services for that company. Save methods wrap their
 * numeric status codes or message in a JsonResult created through a new BaseController.
 * saveRoleAndListMaster expects the profile named by sName to exist already, and saveListMaster
 * expects the role of that name to exist, so a profile is saved before the role and the role
 * before its list layout. The lstProfile field holds the last profile id/name list loaded by the
 * role methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Focus8W.Areas.Security.Models;
using Focus8W.Controllers;
using Focus8W.Models;
using Focus.Common.DataStructs;
using Focus.Export;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using Focus.HRMS.UI.Models;
using Focus.RD.DataStructs;
using Focus.Security.BL;
using Focus.Security.DataStructs;
using System.Web.Http;
using HrmsApi.Models;
using HrmsApi;
using HrmsApi.Custom;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Web.UI;

namespace HrmsApi.Models
{
    public class ProfileModel
    {
        /// <summary>
        /// Shared by saveRoleAndListMaster and GetRoles, each of which overwrites it with the
        /// company's profile id/name pairs before reading it.
        /// </summary>
        private IdNamePair[] lstProfile;
        public ProfileModel()
        {
        }
        /// <summary>
        /// Copies each action's display name from the company's menu values onto the incoming
        /// permissions, then saves them as a profile with the given name. Returns 1 for a new
        /// profile (ProfileId 0), 2 for an update, or the non-empty message from SaveProfile.
        /// </summary>
        public JsonResult saveProfile(MenuPermission[] arrMenuPermission, string strName, int ProfileId)
        {
            Roles rdsProfile = new Roles();
            Int32 CompanyId = GetCompanyId();
            List<MenuValues> menuValues = rdsProfile.GetMenuValues(CompanyId).ToList();
            foreach (Focus.Security.DataStructs.MenuPermission row in arrMenuPermission)
            {
                var lstActionData = row.ActionData;
                foreach (var action in lstActionData)
                {
                    // Actions whose id has no menu value keep the name they arrived with.
                    // SingleOrDefault throws if two menu values share one ActionId.
                    if (menuValues.Where(s => s.ActionId == action.ID).ToArray().Length != 0)
                        action.Name = menuValues.Where(s => s.ActionId == action.ID).SingleOrDefault().ActionName;
                }
            }
            Focus.Security.DataStructs.Profile p = new Focus.Security.DataStructs.Profile
            {
                ProfileName = strName,
                MenuPermission = arrMenuPermission

            };
            // Leaving ProfileId unset when it is 0 lets SaveProfile treat the profile as new.
            if (ProfileId != 0)
            {
                p.ProfileId = Convert.ToInt32(ProfileId);
            }

            string msg = rdsProfile.SaveProfile(p, CompanyId);


            BaseController RresultJson = new BaseController();
            // An empty message means success; the caller tells a create from an update by 1 versus
            // 2.
            if (msg == "" && ProfileId == 0)
                return RresultJson.Json(1, JsonRequestBehavior.AllowGet);
            else if (msg == "" && ProfileId != 0)
                return RresultJson.Json(2, JsonRequestBehavior.AllowGet);
            else
                return RresultJson.Json(msg, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// With ProfileId above 0, returns a Tuple holding the profile wrapped as JSON and the
        /// list-layout security of the role whose name equals the profile's name. Otherwise returns
        /// a DisplayProfileData with all profile names, all menu actions with display captions, and
        /// the menu tree.
        /// </summary>
        public object GetProfiles(int ProfileId)
        {
            object retData = null;
            int UserId = 1;
            int Languageid = Focus.HRMS.DS.Helper.GetLanguageId;
            Global global = new Global();

            Roles rdsProfile = new Roles();
            DisplayProfileData o = new DisplayProfileData();
            Int32 CompanyId = GetCompanyId();

            if (ProfileId > 0)
            {
                string sMessage = string.Empty;
                BaseController bl = new BaseController();
                var data = rdsProfile.LoadProfiles(CompanyId).Where(s => s.ProfileId == ProfileId).SingleOrDefault();
                // The data != null test makes roleName null when the profile is not found, so no
                // layout lookup happens.
                var roleName = rdsProfile.GetRoleIdNames(CompanyId).ToList().Where(s => data != null && s.Name == data.ProfileName).SingleOrDefault();

                LayoutSecurityRepository layoutSecurityRepository = new LayoutSecurityRepository();
                LayoutSecurityDS layoutSecurityDS = new LayoutSecurityDS();
                // Starting from an empty security list means a profile with no matching role still
                // returns a usable, empty layout.
                layoutSecurityDS.securityList = new List<SecurityList>();
                if (roleName != null)
                    layoutSecurityDS = layoutSecurityRepository.FindBy(roleName.ID, out sMessage);

                retData = new Tuple<Object, LayoutSecurityDS>(bl.Json(data, JsonRequestBehavior.AllowGet), layoutSecurityDS);
            }
            else
            {

                o.lstProfile = rdsProfile.GetProfileNames(CompanyId).ToList();

                o.lstmenuValues = rdsProfile.GetMenuValues(CompanyId).ToList();
                for (int i = 0; i < o.lstmenuValues.Count; i++)
                {
                    // A non-empty caption replaces the action name; the result is then swapped for
                    // its resource text when a resource key of that name exists, otherwise kept as
                    // is.
                    if (o.lstmenuValues[i].Caption != "")
                    {
                        o.lstmenuValues[i].ActionName = o.lstmenuValues[i].Caption;
                    }
                    o.lstmenuValues[i].ActionName = global.GetResourceKeyValue(o.lstmenuValues[i].ActionName) != null ? global.GetResourceKeyValue(o.lstmenuValues[i].ActionName) : o.lstmenuValues[i].ActionName;

                }

                // The static menu list is reset before LoadMenus so menus from an earlier call are
                // not carried over.
                Users.lstUserMenus = new List<Users.UserMenus>();
                Users u = new Users();

                // Menus are loaded for user id 1 with the current language, and the final false
                // argument is passed as shown.
                var lstUserMenu = u.LoadMenus(UserId, Languageid, CompanyId, false).ToList();
                o.lstMenu = lstUserMenu;

                retData = o;

            }
            return retData;
        }

        /// <summary>
        /// Reads the company code as a base-36 number over digits 0-9 and upper-case A-Z. The
        /// characters are reversed so the loop can raise the exponent from 0 upward. For "1A": 'A'
        /// is 10 times 36^0 = 10, '1' is 1 times 36^1 = 36, result 46.
        /// </summary>
        public Int32 GetCompanyId()
        {
            string Code = Focus.HRMS.DS.Helper.GetCompanyCode;
            string Baseval = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            char[] reversch = Code.ToCharArray();
            Array.Reverse(reversch);
            const int fromBase = 36;
            int exponent = 0;
            int result = 0;
            foreach (char c in reversch)
            {
                // IndexOf returns -1 for any character not in Baseval, such as a lower-case
                // letter, so that character subtracts from the result instead of adding.
                int pos = Baseval.IndexOf(c);
                result += Convert.ToInt32(pos * Math.Pow(fromBase, exponent));
                exponent++;
            }
            return result;
        }

        /// <summary>
        /// Groups the non-ERP master types into one module per application id, each holding a
        /// list-view screen for every master type of that application. For example, rows with app
        /// ids 5, 5 and 7 give two modules, with two screens and one screen.
        /// </summary>
        public List<CutomizationModule> GetListMasters()
        {
            List<CutomizationModule> cutomizationmodulelst = new List<CutomizationModule>();
            List<ModuleTypesDS> ilstmastermodule = new List<ModuleTypesDS>();
            int iModuleId = 0;
            MastersModel mm = new MastersModel();
            ilstmastermodule = mm.GetMasterTypes(iModuleId);
            if (ilstmastermodule != null)
            {
                if (ilstmastermodule.Count > 0)
                {
                    // Only master types not flagged as ERP modules are kept.
                    ilstmastermodule = ilstmastermodule.Where(k => k.bERPModule == false).ToList();
                }
            }
            if (ilstmastermodule != null)
            {
                for (int i = 0; i < ilstmastermodule.Count; i++)
                {
                    if (i == 0)
                    {
                        cutomizationmodulelst.Add(new CutomizationModule()
                        {
                            ModuleName = ilstmastermodule[i].sAppName,
                            ModuleId = ilstmastermodule[i].iModuleId,
                            iScreenType = (int)Focus.Security.DataStructs.ScreenType.List,
                            iViewType = (int)Focus.Security.DataStructs.ScreenViewType.MainView,
                            iTypeId = ilstmastermodule[i].iAppid,
                            Url = ""

                        });
                    }
                    else
                    {
                        // A new module starts only when iAppid differs from the previous row, so
                        // rows of one application must be adjacent. Otherwise the same application
                        // appears as several modules.
                        if ((ilstmastermodule[i].iAppid != ilstmastermodule[i - 1].iAppid))
                        {
                            cutomizationmodulelst.Add(new CutomizationModule()
                            {
                                ModuleName = ilstmastermodule[i].sAppName,
                                ModuleId = ilstmastermodule[i].iModuleId,
                                iScreenType = (int)Focus.Security.DataStructs.ScreenType.List,
                                iViewType = (int)Focus.Security.DataStructs.ScreenViewType.MainView,
                                iTypeId = ilstmastermodule[i].iAppid,
                                Url = ""
                            });
                        }
                    }
                }
            }

            for (int i = 0; i < cutomizationmodulelst.Count; i++)
            {
                // Every master type with a matching app id is added to every module of that id, so
                // each screen is listed under all modules sharing its application.
                for (int k = 0; k < ilstmastermodule.Count; k++)
                {
                    if (cutomizationmodulelst[i].iTypeId == ilstmastermodule[k].iAppid)
                    {
                        if (cutomizationmodulelst[i].cutomizationscrrenlst == null)
                        {
                            cutomizationmodulelst[i].cutomizationscrrenlst = new List<CutomizationScreen>();
                        }

                        cutomizationmodulelst[i].cutomizationscrrenlst.Add(new CutomizationScreen()
                        {
                            sScreenName = ilstmastermodule[k].sModuleName,
                            iScreenId = ilstmastermodule[k].iTypeId,
                            iScreenType = (int)Focus.Security.DataStructs.ScreenType.List,
                            iAppid = ilstmastermodule[k].iAppid,
                            Url = "ListView/MainView"
                        });
                    }
                }
            }


            return cutomizationmodulelst;

        }

        /// <summary>
        /// Creates a role named sName linked to the profile of the same name, with the company's
        /// DEFAULT password policy, empty master and menu restrictions and module-permission flags.
        /// Returns 1 when SaveRole succeeds and RoleId is still 0, 2 when it has changed, and 3 on
        /// failure.
        /// </summary>
        public object saveRoleAndListMaster(MenuPermission[] lstMenuPermission, LayoutSecurityDS layoutSecurityDS, string sName)
        {
            int CreatedBy = 1;
            int languageid = Focus.HRMS.DS.Helper.GetLanguageId;

            Int32 CompanyId = GetCompanyId();
            Roles rdsRole = new Roles();
            lstProfile = rdsRole.GetProfileIdNames(CompanyId);
            // The profile must already exist: roleName is dereferenced further down without a null
            // check.
            var roleName = lstProfile.FirstOrDefault(x => x.Name == sName);

            // These two ids are passed to GetModulePermission to get the two flags that
            // SetModulePermission combines.
            int iGeneralId = 60;
            int iSecurityId = 135;
            bool GeneralOptions = false;
            bool SecurityOptions = false;
            ModulePermission modulePermission = new ModulePermission();
            MenuItems[] lstMenuItems = rdsRole.LoadMenuItemDetails(CompanyId);
            Role p = new Role();
            PasswordPolicy rdsPasswordPolicy = new PasswordPolicy();
            var passwordPolicyData = (rdsPasswordPolicy.LoadPasswordPolicy(CompanyId)).ToList().Where(s => s.PolicyName == "DEFAULT").SingleOrDefault();

            // When the company has no DEFAULT password policy, one is created with complexity 0
            // and minimum length 2 and then read back. Any failure there is rethrown to the
            // caller.
            if (passwordPolicyData !=null)
            {
                p.PasswordPolicyName = passwordPolicyData.PolicyName;
                p.PwdPolicyId = passwordPolicyData.PolicyID;
            }
            else
            {
                try
                {
                    PasswordPolicy pwdPolicy = new PasswordPolicy();
                    PasswordPolicyData pwdPolicyData = new PasswordPolicyData();
                    pwdPolicyData.PolicyName = "DEFAULT";
                    pwdPolicyData.PwdComplexity = 0;
                    pwdPolicyData.MinimumPwdLength = 2;
                    ((IPwdPolicy)pwdPolicy).SavePasswordPolicy(pwdPolicyData, CompanyId);

                    passwordPolicyData = (rdsPasswordPolicy.LoadPasswordPolicy(CompanyId)).ToList().Where(s => s.PolicyName == "DEFAULT").SingleOrDefault();

                    p.PasswordPolicyName = passwordPolicyData.PolicyName;
                    p.PwdPolicyId = passwordPolicyData.PolicyID;

                }
                catch (Exception)
                {

                    throw;
                }
               
            }

            p.Profiles = new Focus.Common.DataStructs.IdNamePair[1] { new Focus.Common.DataStructs.IdNamePair { ID = roleName.ID, Name = roleName.Name } };
            p.RoleName = sName;
            // RoleId 0 marks the role as new for SaveRole.
            p.RoleId = 0;

            // Null restriction arrays are replaced with empty ones so later code and the save
            // receive arrays, not nulls.
            if (p.MasterTrees == null) p.MasterTrees = new Focus.Security.DataStructs.MastersTreesType[0];
            if (p.MastersRestriction == null) p.MastersRestriction = new Focus.Security.DataStructs.MasterPermission[0];
            if (p.MenuAddition == null) p.MenuAddition = new Focus.Security.DataStructs.MenuPermission[0];
            if (p.MenuExclusion == null) p.MenuExclusion = new Focus.Security.DataStructs.MenuPermission[0];

            if (lstMenuItems != null)
            {
                // Both flags are computed against the empty MenuAddition just set, using the
                // company's menu item details; without menu items both stay false.
                GeneralOptions = modulePermission.GetModulePermission(iGeneralId, p.MenuAddition, null, lstMenuItems);
                modulePermission = new Focus.Security.DataStructs.ModulePermission();
                SecurityOptions = modulePermission.GetModulePermission(iSecurityId, p.MenuAddition, null, lstMenuItems);
            }

            // The combined value is stored as a byte.
            int result = modulePermission.SetModulePermission(GeneralOptions, SecurityOptions);
            int RoleGroup = 0;
            p.ModulePermission = (byte)result;

            p.CreatedBy = CreatedBy;
            bool bSuccess = rdsRole.SaveRole(p, CompanyId, RoleGroup);


            BaseController RresultJson = new BaseController();
            if (bSuccess)
            {
                if (p.RoleId == 0)
                    return RresultJson.Json(1, JsonRequestBehavior.AllowGet);
                else
                    return RresultJson.Json(2, JsonRequestBehavior.AllowGet);
            }
            else
                return RresultJson.Json(3, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Assigns every entry of the given layout to the role named sName, then saves the layout
        /// if it has entries. Nothing happens when no role has that name, and the method always
        /// returns null.
        /// </summary>
        public object saveListMaster(LayoutSecurityDS layoutSecurityDS, string sName)
        {
            Roles rdsRole = new Roles();
            Int32 CompanyId = GetCompanyId();
            var roleName = rdsRole.GetRoleIdNames(CompanyId).ToList().Where(s => s.Name == sName).SingleOrDefault();
            if (roleName != null)
            {

                SecurityList securityList = new SecurityList();
                // The role key is stored as name and id joined by a pipe, for example "Admin|5"
                // for role Admin with id 5.
                securityList.iRoleId = roleName.Name+"|"+roleName.ID.ToString();
                foreach (SecurityList securityListData in layoutSecurityDS.securityList)
                {
                    securityListData.iRoleId = securityList.iRoleId;
                }

                if (layoutSecurityDS.securityList.Count > 0)
                {
                    LayoutSecurityService layoutSecurityService = new LayoutSecurityService();
                    layoutSecurityService.SaveSecurityLayout(layoutSecurityDS);
                }


            }


            return null;
        }

        /// <summary>
        /// Asks SecurityService to generate the default profiles for the given company. Since the
        /// catch rethrows, any value returned is the empty string.
        /// </summary>
        internal object GetDefaultProfiles(int CompanyId)
        {
            string Message = string.Empty;
            try
            {
                SecurityService securityService = new SecurityService();
                securityService.GenarateDefaultProfiles(CompanyId);
            }
            catch (Exception exp)
            {
                Message = exp.Message;
                throw;
            }

            return Message;


        }
        /// <summary>
        /// Asks SecurityService to generate the print layout template; errors are rethrown, so the
        /// return value is the empty string.
        /// </summary>
        internal object GeneratePrintLayoutTemplate()
        {
            string Message = string.Empty;
            try
            {
                SecurityService securityService = new SecurityService();
                securityService.GenaratePrintLayoutTemplate();
            }
            catch (Exception exp)
            {
                Message = exp.Message;
                throw;
            }

            return Message;


        }

        /// <summary>
        /// Carries one profile request: its id, name, menu permissions, list-layout security and
        /// password policy.
        /// </summary>
        public class APIProfile
        {
            public int iProfileId { get; set; }
            public string sName { get; set; }
            public MenuPermission[] lstMenuPermission { get; set; }
            public LayoutSecurityDS layoutSecurityDS { get; set; }
            public PasswordPolicyData passwordPolicyData { get; set; }

        }
        /// <summary>
        /// RoleId 0 returns the company's role id/name pairs. Any other id returns a Tuple of that
        /// role and the company's profile id/name pairs, which are also kept in lstProfile.
        /// </summary>
        public object GetRoles(int RoleId)
        {
            object retData = null;
            int languageid = Focus.HRMS.DS.Helper.GetLanguageId;

            Int32 CompanyId = GetCompanyId();
            Roles rsdRole = new Roles();
            if (RoleId == 0)
            {
                retData = rsdRole.GetRoleIdNames(CompanyId);
            }
            else
            {
                Role role = rsdRole.LoadRole(RoleId, CompanyId);
                lstProfile = rsdRole.GetProfileIdNames(CompanyId);
                retData = new Tuple<Role, IdNamePair[]>(role, lstProfile);
            }
            return retData;
        }


        /// <summary>
        /// Reads the login name and stored password of one user from the mSec_Users table of the
        /// company's database and returns them decrypted, together with the company code. The model
        /// stays empty when no row matches.
        /// </summary>
        internal AuthorizeDS GetCredentialsFromDB(int companyId, int loginUserId)
        {
            string strQuery = string.Empty;
            string sMessage = string.Empty;
            AuthorizeDS model = new AuthorizeDS();

            
            // loginUserId is an int, so only a number is formatted into the query text.
            strQuery = string.Format("select " +
                " sLoginName, sPassword" +
                " from mSec_Users " +
                " where iUserId = {0}", loginUserId);

            ICommonMethodsRepository commonMethodsRepository = Factory.GetObject<ICommonMethodsRepository>(IoC.CommonMethodsRepository);
            string companycode = Focus.HRMS.DS.Helper.GetCompanyCodeById(companyId);
            // The query runs against the database named by the company code looked up from
            // companyId, not the one from GetCompanyId.
            List<RowValue> rowValues = commonMethodsRepository.GetRowValuesDirect(strQuery, companycode, out sMessage, null);
            if (rowValues.Count > 0)
            {
                model.username = Convert.ToString(rowValues[0]["sLoginName"]);
                model.password = Encryption.Decrypt(rowValues[0]["sPassword"].ToString());
                model.companycode = companycode;
            }

            return model;
        }
    }
}
