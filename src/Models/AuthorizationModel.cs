/*
 * Wraps HRMS authorization, role and print-layout services for the API layer. Each method creates
 * the service or controller it needs, makes one call, and then passes on or reshapes the result.
 * GetUserNames turns the service's list of single-entry dictionaries into API_UserDetails records
 * tagged as users or roles. SaveRole fills in empty permission arrays, module permission flags and
 * a default password policy before saving for the company that ProfileModel reports.
 */
using Focus.Common.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using Focus.HRMS.UI.Controllers;
using Focus.HRMS.UI.Models;
using Focus.Security.DataStructs;
using Focus.Templates.DataStructs;
using Focus8W;
using Focus8W.Areas.Messages.Models.Templates;
using Focus8W.Areas.Security.Models;
using Focus8W.Models;
using HrmsApi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace HrmsApi.Models
{
    class AuthorizationModel
    {
        public AuthorizationModel()
        {
        }
        /// <summary>
        /// Asks the templates controller for the combo list of the ModuleNames feature, using a
        /// fresh empty ComboData, and returns the list untyped.
        /// </summary>
        internal object GetModules()
        {
            TemplatesController objNewTemplatesController = new TemplatesController();
            ComboData objComboData = new ComboData();
            short iFeatureID = (short)(Utilities.FeatureIDs.ModuleNames);
            var modules = objNewTemplatesController.GetComboList(objComboData, iFeatureID);
            return modules;

        }
        /// <summary>
        /// Fetches ids and names of the given type from the authorization-flow service and wraps
        /// them as API_UserDetails. UserTypeId 1 labels every entry "Users" and 2 labels them
        /// "Roles". Any other value leaves the label empty but still copies the ids and names.
        /// </summary>
        internal API_Users GetUserNames(int UserTypeId, int AuthUserType)
        {
            AuthorizationFlowService authorizationFlowService = new AuthorizationFlowService();
            AuthorizationFlowResponseMessage authorizationFlowResponseMessage = new AuthorizationFlowResponseMessage();
            // If the service returns some other message type, the as cast gives null and reading
            // UserType in the loop below throws.
            authorizationFlowResponseMessage = authorizationFlowService.GetUserNames(UserTypeId, AuthUserType) as AuthorizationFlowResponseMessage;
            List<API_UserDetails> apilist = new List<API_UserDetails>();
            string UserType = "";

            if (UserTypeId == 1)
            {
                UserType = "Users";
            }
            else if (UserTypeId == 2)
            {
                UserType = "Roles";
            }
            // Each dictionary stands for one entry, and only its first pair is read: {"12":
            // "Admin"} yields UserId 12 and UserName "Admin". An empty dictionary makes First()
            // throw, and a key that is not an integer string makes Convert.ToInt32 throw a
            // FormatException.
            foreach (Dictionary<string, string> dic in authorizationFlowResponseMessage.UserType)
            {
                API_UserDetails ap = new API_UserDetails();
                KeyValuePair<string, string> strr = dic.First();
                ap.UserId = Convert.ToInt32(
                    strr.Key);
                ap.UserName = dic.First().Value;
                ap.UserType = UserType;
                ap.UserTypeId = UserTypeId;
                apilist.Add(ap);
            }
            API_Users API_User = new API_Users();
            API_User.aPI_UserList = apilist;


            return API_User;
        }
        public class API_Users
        {
            public List<API_UserDetails> aPI_UserList { get; set; }
        }
        public class API_UserDetails
        {
            public  int  UserId { get; set; }
            public string UserName { get; set; }
            public int UserTypeId { get; set; }
            public string UserType { get; set; }

        }
        /// <summary>
        /// Casting to dynamic makes the call bind at run time, so the SaveAuthorizationFlowAPI
        /// overload is chosen from the actual type of data rather than from object.
        /// </summary>
        public object SetAuthirizationForm(Object data)
        {
            AuthorizationFlowService authorizationFlowService = new AuthorizationFlowService();

            return authorizationFlowService.SaveAuthorizationFlowAPI((dynamic)data);

        }

        public AuthorizationAPIDS authorizationAPIDS { get; set; }
        /// <summary>
        /// Loads the print layout for a module through the factory-built components service. The
        /// error text from the out parameter is discarded, and the model is read from the response
        /// message.
        /// </summary>
        public StandardPrintLayoutsModel GetSlipFormat(int iModuleId)
        {
            string strErrorMsg = string.Empty;
            ComponentsService objComponent = Factory.GetObject<ComponentsService>();
            var objStandardPrintLayoutsModel = (objComponent.GetSlipFormat(iModuleId, out strErrorMsg) as ComponentsResMessage).standardPrintLayoutsModel;
            return objStandardPrintLayoutsModel;

        }
        /// <summary>
        /// Generates the standard print layout for the template and module, passing 0 as the third
        /// argument. The catch records the message and rethrows, so the caller gets either an empty
        /// string or the original exception.
        /// </summary>
        public string SaveSlipFormat(int iModuleId, int iTemplateId)
{
            string err = string.Empty;
            try
            {
                TemplatesService objTemplatesService = new TemplatesService();
                objTemplatesService.GenarateStandardPrintLayout(iTemplateId, iModuleId, 0);
            }
            catch (Exception exp)
            {
                err = exp.Message;
                throw;
            }
            return err;
}
        /// <summary>
        /// Prepares a role for the current company and returns the result of saving it.
        /// </summary>
        internal bool SaveRole(Role objRole)
        {
            var objRolebl = new Roles();
            int ptlerp = 60;
            int ptlcrm = 135;
            bool blnerp = false;
            bool blncrm = false;
            var objModulePer = new ModulePermission();
            var profile = new ProfileModel();
            int compid = profile.GetCompanyId();
            MenuItems[] allmenu = objRolebl.LoadMenuItemDetails(compid);

            // Null permission arrays become empty ones, so GetModulePermission and SaveRole always
            // receive arrays.
            if (objRole.MasterTrees == null)
            {
                objRole.MasterTrees = new MastersTreesType[] { };
            }

            if (objRole.MastersRestriction == null)
            {
                objRole.MastersRestriction = new MasterPermission[] { };
            }

            if (objRole.MenuAddition == null)
            {
                objRole.MenuAddition = new MenuPermission[] { };
            }

            if (objRole.MenuExclusion == null)
            {
                objRole.MenuExclusion = new MenuPermission[] { };
            }
          
            // Both flags come from checking the menu additions against ptlerp and then ptlcrm,
            // each with a fresh ModulePermission. If no menu items load, both flags stay false.
            // SetModulePermission then combines them into the value stored in ModulePermission as
            // a byte.
            if (allmenu != null)
            {
                blnerp = objModulePer.GetModulePermission(ptlerp, objRole.MenuAddition, null, allmenu);

                objModulePer = new ModulePermission();

                blncrm = objModulePer.GetModulePermission(ptlcrm, objRole.MenuAddition, null, allmenu);
            }
            int per = objModulePer.SetModulePermission(blnerp, blncrm);
            // A role without a policy gets one. The predicate compares each policy with itself, so
            // it matches all of them and the first loaded policy's id is used. If no policies
            // load, PwdPolicyId stays 0.
            if (objRole.PwdPolicyId == 0)
            {
                List<PasswordPolicyData> list = (new PasswordPolicy().LoadPasswordPolicy(compid)).ToList();
                if (list != null && list.Count > 0)
                {
                    int iPolicyID = list.Where(x => x.PolicyID == x.PolicyID).FirstOrDefault().PolicyID;
                    objRole.PwdPolicyId = iPolicyID;
                }
            }
            objRole.ModulePermission = (byte)per;
            // CreatedBy is set to 1 here, whatever the caller sent.
            objRole.CreatedBy = 1;
            return objRolebl.SaveRole(objRole, compid);
        }

        /// <summary>
        /// Returns the authorization-flow definitions for one module, or for the default 0. The
        /// catch rethrows unchanged, so service errors reach the caller.
        /// </summary>
        public List<AuthorizationDS> GetAuthorizationFlow(int iModuleId = 0)
        {
            List<AuthorizationDS> authorizationDS = new List<AuthorizationDS>();

            try
            {
                string strErrorMsg = string.Empty;
                AuthorizationFlowService authorizationFlowservice = Factory.GetObject<AuthorizationFlowService>();
                authorizationDS = (authorizationFlowservice.GetAuthorizationFlow(iModuleId, out strErrorMsg) as AuthorizationFlowResponseMessage).AuthorizationDSList;
            }
            catch (Exception)
            {
                throw;

            }
            return authorizationDS;

        }

    }
}
