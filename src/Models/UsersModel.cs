/*
 * Loads and saves security users for the API layer, for the company id that ProfileModel reports.
 * GetUsers and GetUsersAndRoles both reload every group and user into the shared users property.
 * GetUsers then blanks out passwords and photos and bundles the lookup lists a user form needs.
 * GetUsersAndRoles instead reduces the list to id and login-name pairs alongside role names.
 * SaveUser validates a submitted user (using PassowrdComplexity for the password), fills nulls
 * with empty values, encrypts secrets and rejects duplicate emails and login names for new
 * records. It then saves, may update licensing, and answers with a JSON result whose ID encodes
 * the outcome.
 */
using Focus.Common.DataStructs;
using Focus.Security.BL;
using Focus.Security.DataStructs;
using Focus8W;
using Focus8W.Areas.Security.Models;
using Focus8W.Controllers;
using Focus8W.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace HrmsApi.Models
{
    public class UsersModel
    {
        public UsersModel()
        { }

        public List<UserData> users { get; set; }
        public IEnumerable<PasswordPolicyData> PasswordPolicyData { get; set; }
        public IEnumerable<IdNamePair> CRMRoles { get; set; }
        public IEnumerable<IdNamePair> languagedata { get; set; }
        public IEnumerable<IdNamePair> ERPRoles { get; set; }
        public IEnumerable<IdNamePair> TimeZoneData { get; set; }
        public IEnumerable<IdNamePair> SecQuesdata { get; set; }
        /// <summary>
        /// Returns a Tuple whose first item is the reloaded users list and whose second is a
        /// CreateUserData filled with password policies, languages, ERP and CRM roles, time zones
        /// and security questions.
        /// </summary>
        public object GetUsers(int iD)
        {
            var userDetails = new CreateUserData();
            var profileModel = new ProfileModel();
            int companyId = profileModel.GetCompanyId();
            Users objusers = new Users();
            var includeRole = true;
            // With includeRole set to true, groups and users are loaded together. The list is kept
            // in the users property, so it stays reachable on the model after the call.
            users = objusers.LoadAllGroupsandUsers(includeRole, companyId).ToList();
            if (users.Count > 0)
            {
                // No password leaves this method: any non-empty value and any null become null,
                // while an empty string stays empty. Photos of zero or one byte are treated as
                // absent and set to null.
                foreach (var items in users)
                {
                    if (items.Password != "")
                    {
                        items.Password = null;
                    }
                    if (items.UserPhoto == null || items.UserPhoto.Length <= 1)
                    {
                        items.UserPhoto = null;
                    }
                }
            }
            var objpassword = new PasswordPolicy();
            userDetails.PasswordPolicyData = objpassword.LoadPasswordPolicy(companyId);
            userDetails.languagedata = objusers.GetLanguages(companyId);
            var objroles = new Roles();
            userDetails.ERPRoles = objroles.GetRoleIdNames(companyId);
            userDetails.CRMRoles = objroles.GetCRMRoles(companyId);
            // The local UTC offset is packed as hours plus minutes over 100, not as a fraction of
            // an hour. For example, +5:30 gives 5 + 30/100 = 5.30, and -3:30 gives -3 + (-30)/100
            // = -3.30. GetTimeZones receives this value together with the company id.
            var TZONE = TimeZone.CurrentTimeZone;
            DateTime now = DateTime.Now;
            TimeSpan zoneDifference = TZONE.GetUtcOffset(now);
            double minutes = Convert.ToDouble(zoneDifference.Hours) + (Convert.ToDouble(zoneDifference.Minutes) / 100);
            userDetails.TimeZoneData = objusers.GetTimeZones(minutes, companyId);
            var obj = new CreateUserData();
            userDetails.SecQuesdata = obj.GetSecurityQuestions();
            var usersdetails = Tuple.Create<object, CreateUserData>(users, userDetails);
            return usersdetails;

        }

        /// <summary>
        /// Builds the users-and-roles pair: users as id and login-name pairs, and roles as the
        /// company's role id-name list.
        /// </summary>
        public UersAndRolesDS GetUsersAndRoles()
        {

            var profileModel = new ProfileModel();
            int companyId = profileModel.GetCompanyId();
            Users objusers = new Users();
            List<IdNamePair> UsersList = new List<IdNamePair>();
            var includeRole = true;
            users = objusers.LoadAllGroupsandUsers(includeRole, companyId).ToList();
            if (users.Count > 0)
            {
                foreach (var items in users)
                {
                    // Only entries with a positive UserID are kept; entries from the combined
                    // groups-and-users load with a zero or negative id are left out.
                    if (items.UserID > 0)
                    {
                        IdNamePair user = new IdNamePair();
                        user.ID = items.UserID;
                        user.Name = items.LoginName;
                        UsersList.Add(user);
                    }
                }
            }
            var objroles = new Roles();
            var Roles = objroles.GetRoleIdNames(companyId);


            UersAndRolesDS UersAndRoles = new UersAndRolesDS();
            UersAndRoles.Users = UsersList;
            UersAndRoles.Roles = Roles.ToList();
            return UersAndRoles;

        }


        /// <summary>
        /// Validates, normalizes and saves one user or group, returning a JsonResult built through
        /// a new BaseController. Result IDs: -1 for validation errors or duplicates, -3 with
        /// "NewGrpSuccess" for a new group, 1 for a new user, and -2 for an update. Any other case
        /// returns the raw save result.
        /// </summary>
        internal object SaveUser(UserData objUserData)
        {
            int iUsers = 0;
            bool _blnActive = false;
            var gl = new Global();
            BaseController controller = new BaseController();
            var proflmodl = new ProfileModel();
            int compId = proflmodl.GetCompanyId();
            int uid = 0;
            string strMessage = string.Empty;
            string PasswordError = string.Empty;
            // Domain restrictions count as absent when the first entry has no DomainComputers;
            // later entries are not checked.
            if (objUserData.DomainRestrictions != null && objUserData.DomainRestrictions.Length > 0)
            {
                if (objUserData.DomainRestrictions[0].DomainComputers == null)
                {
                    objUserData.DomainRestrictions = null;
                }
            }
            // Every check appends to PasswordError, which also collects email, mobile and phone
            // errors, and the save runs only if it stays empty. The password is checked only when
            // one is given and a policy other than 0 is set.
            if (objUserData.Password != null && objUserData.PasswordPolicy != 0)
            {
                PasswordError = PassowrdComplexity(objUserData.Password, objUserData.PasswordPolicy);
            }
            if (objUserData.Email != null)
            {
                if (!objUserData.Email.CheckEmail())
                {
                    PasswordError += "\n Invalid Email Address";
                }
            }
            if (objUserData.Mobile != null)
            {
                // Mobile numbers use the same numeric rule as numeric-only passwords, with 7
                // passed as the minimum length.
                if (!UserValidation.CheckNumeric(objUserData.Mobile, 7))
                {
                    PasswordError += "\nInvalid Mobile Number";
                }
            }
            if (objUserData.Phone != null)
            {
                if (!UserValidation.CheckPhoneNumber(objUserData.Phone))
                {
                    PasswordError += "\nInvalid Phone Number";
                }
            }
            if (PasswordError == string.Empty)
            {
                if (objUserData.POSData == null)
                { objUserData.POSData = new UserPOSData(); }
                PasswordPolicy objPassword = new PasswordPolicy();
                // Encryption happens before the stored-password lookup below, so a password copied
                // from the stored user is used as loaded and does not pass through Encrypt.
                if (objUserData.Password != null)
                {

                    objUserData.Password = Encryption.Encrypt(objUserData.Password.ToCharArray()).ToString();
                }
                if (objUserData.EmailPwd != null)
                {
                    objUserData.EmailPwd = Encryption.Encrypt(objUserData.EmailPwd.ToCharArray()).ToString();
                }
                // On update with no new password, the stored user's password is carried over so
                // that saving does not clear it. If no user with that id is found, the password
                // stays null.
                if (objUserData.Password == null && objUserData.UserID != 0)
                {
                    var existingUser = new Users().LoadAllGroupsandUsers(true, compId).FirstOrDefault(s => s.UserID == objUserData.UserID);
                    if (existingUser != null)
                    {
                        objUserData.Password = existingUser.Password;
                    }
                }

                // The lockout period and allowed invalid attempts come from the chosen policy. The
                // policy id must match exactly one loaded policy. With no match, SingleOrDefault
                // gives null and reading its members throws; with more than one match,
                // SingleOrDefault itself throws.
                if (objUserData.PasswordPolicy != 0)
                {
                    PasswordPolicyData[] objpwdpolicy = objPassword.LoadPasswordPolicy(compId);
                    objUserData.LockedTill = objpwdpolicy.Where(s => s.PolicyID == objUserData.PasswordPolicy).SingleOrDefault().LockOutPeriod;
                    objUserData.NoOfInvalidAttempts = objpwdpolicy.Where(s => s.PolicyID == objUserData.PasswordPolicy).SingleOrDefault().NoOfInvalidAttempts;
                }
                // Each null field from here on is replaced with an empty array, empty string or
                // new object, so the save call receives no nulls for them.
                if (objUserData.AssignedRoleIds == null)
                {
                    objUserData.AssignedRoleIds = new int[0];
                }
                if (objUserData.DomainUser == null)
                {
                    objUserData.DomainUser = "";
                }
                if (objUserData.Email == null)
                {
                    objUserData.Email = "";
                }
                if (objUserData.GroupData == null)
                {
                    objUserData.GroupData = new IdNamePair();
                }
                if (objUserData.Mobile == null)
                {
                    objUserData.Mobile = "";
                }
                if (objUserData.Phone == null)
                {
                    objUserData.Phone = "";
                }
                if (objUserData.SecurityAnswer == null)
                {
                    objUserData.SecurityAnswer = "";
                }
                if (objUserData.SecurityQues == null)
                {
                    objUserData.SecurityQues = "";
                }
                if (objUserData.UserPhoto == null)
                {
                    objUserData.UserPhoto = new byte[0];
                }
                var bluser = new Users();
                IdNamePair result = new IdNamePair();
                // Duplicate checks run only for new records, that is, UserID 0.
                if (objUserData.UserID == 0)
                {

                    // The email comparison is exact and case-sensitive against Tag; a blank email
                    // is no duplicate of the users stored with a blank email.
                    List<IdNamePair> strt = bluser.GetUserEmails(compId).ToList().Where(s => objUserData.Email != "" && s.Tag.ToString() == objUserData.Email).ToList();
                    if (strt.Count > 0)
                    {
                        // Every entry in strt already matches, so the loop takes the first one's
                        // Name as the owner to report. Both branches of the test below build the
                        // same message, "Email id already assign to" followed directly by the
                        // owner name with no space.
                        for (int count = 0; count < strt.Count; count++)
                        {
                            if (strt[count].Tag.ToString() == objUserData.Email)
                            {
                                result.Tag = strt[count].Name;
                                break;
                            }
                        }
                        result.ID = -1;
                        if (objUserData.PasswordPolicy == -1 && objUserData.UserID != 1)
                        {
                            result.Name = "Email id already assign to" + result.Tag;
                        }
                        else { result.Name = "Email id already assign to" + result.Tag; }
                        return controller.Json(result, JsonRequestBehavior.AllowGet);
                    }

                    // Login names are compared exactly, trimming only the submitted name;
                    // SingleOrDefault throws if two stored names match, and a null LoginName
                    // throws on Trim. Because UserID is 0 in this block, the message depends only
                    // on whether PasswordPolicy is -1 (group) or not (user).
                    IdNamePair lst = bluser.GetUserIdNames(compId).ToList().Where(s => s.Name == objUserData.LoginName.Trim()).SingleOrDefault();
                    if (lst != null)
                    {
                        lst.ID = -1;
                        if (objUserData.PasswordPolicy == -1 && objUserData.UserID != 1)
                        {
                            lst.Name = "Group already exists with this login Name";
                        }
                        else
                        {
                            lst.Name = "User already exists with this login Name";
                        }
                        return controller.Json(lst, JsonRequestBehavior.AllowGet);
                    }

                }

                IdNamePair userres = new IdNamePair();
                // The password policy also travels in ERPRole.Tag. newUser is fixed before the
                // save, based on whether UserID was 0.
                objUserData.ERPRole.Tag = objUserData.PasswordPolicy;
                bool newUser = true;
                if (objUserData.UserID != 0)
                {
                    newUser = false;
                }
                // All roles are loaded when the implemented-modules bitmask has the CRM bit or the
                // ERM bit set; for example, a mask with only the CRM bit gives true.
                Boolean blnLoadAllRoles = (gl.ModulesImplemented & (int)Utilities.Modules.CRM) > 0 || (gl.ModulesImplemented & (int)Utilities.Modules.ERM) > 0;
                userres = bluser.SaveUser(objUserData, Convert.ToBoolean(blnLoadAllRoles), compId);
                // The account-management update runs only after a save with a positive ID, and
                // only when both iLMM and iPublicCloud are 1. The email is copied into every login
                // field, and the password sent is the encrypted or carried-over value set above.
                if (userres.ID > 0 && gl.iLMM == 1 && gl.iPublicCloud == 1)
                {
                    Focus.AccountMgmt.DataStructs.UserDetails objUserDetails = new Focus.AccountMgmt.DataStructs.UserDetails();
                    objUserDetails.bNewUser = newUser;
                    objUserDetails.iCompanyId = compId;
                    objUserDetails.iStatus = 0;
                    objUserDetails.iUserId = objUserData.UserID;
                    objUserDetails.sEmail = objUserData.Email;
                    objUserDetails.sFBEmail = objUserData.Email;
                    objUserDetails.sGmail = objUserData.Email;
                    objUserDetails.sMobileNo = objUserData.Mobile;
                    objUserDetails.sPassword = objUserData.Password;
                    objUserDetails.sTwitterLoginName = objUserData.Email;
                    objUserDetails.sUserName = objUserData.LoginName;
                    Focus.AccountMgmt.BL.LicenseMgmt objLicMgmt = new Focus.AccountMgmt.BL.LicenseMgmt();
                    string sMessage = string.Empty;
                    objLicMgmt.updateUserdtls(0, objUserDetails, false, out sMessage);
                    if (_blnActive == true)
                    {
                        iUsers = objLicMgmt.AssignLictoUseronUserCreation(compId, objUserData.UserID, out sMessage);
                    }
                    // The license code maps to a message that is appended to the success text. 1
                    // means assigned, 0 or -1 means none available or already assigned, -2 means
                    // expired, -3 means offline too long, and any other value means the five-user
                    // limit.
                    if (iUsers == 1)
                    {
                        strMessage = "License got assigned to the user";
                    }
                    else if (iUsers == -1 || iUsers == 0)
                    {
                        strMessage = "Either there is no valid License available to link with the user or License is already assigned";
                    }
                    else if (iUsers == -2)
                    {
                        strMessage = "License expired.";
                    }
                    else if (iUsers == -3)
                    {
                        strMessage = "It's been a more than a month you connected this software to internet. Please connect and update the details to the server.";
                    }
                    else
                    {
                        strMessage = "License cannot assign for more than five users";
                    }

                }

                // A new record is reported as created only when objUserData.UserID is positive
                // after the save call. PasswordPolicy 0 marks a group and a positive policy marks
                // a user, while a negative policy returns the save result unchanged.
                if (newUser && objUserData.UserID > 0)
                {
                    if (objUserData.PasswordPolicy == 0)
                    {
                        IdNamePair userres1 = new IdNamePair();
                        userres1.ID = -3;
                        userres1.Name = "NewGrpSuccess";
                        return controller.Json(userres1, JsonRequestBehavior.AllowGet);
                    }
                    else if (objUserData.PasswordPolicy > 0)
                    {
                        IdNamePair userreslt = new IdNamePair();
                        userreslt.ID = 1;
                        userreslt.Name = "new user created successfully" + strMessage;
                        return controller.Json(userreslt, JsonRequestBehavior.AllowGet);
                    }

                    else { return controller.Json(userres, JsonRequestBehavior.AllowGet); }
                }
                else if (userres.ID > 0 && !newUser)
                {
                    // Updates report ID -2. Policy 0 with UserID below 1 gives "NewGrpSuccess",
                    // and policy 0 with a positive UserID gives a group-update message. Every
                    // other combination gives a user update with the license message appended.
                    IdNamePair Userexists = new IdNamePair();
                    Userexists.ID = -2;
                    if (objUserData.PasswordPolicy == 0 && objUserData.UserID < 1)
                    {
                        Userexists.Name = "NewGrpSuccess";
                    }
                    else if (objUserData.PasswordPolicy == 0 && objUserData.UserID > 0)
                    {
                        Userexists.Name = "group updated successfully.";
                    }
                    else
                        Userexists.Name = "User updated successfully." + strMessage;
                    return controller.Json(Userexists, JsonRequestBehavior.AllowGet);

                }
                else { return controller.Json(userres, JsonRequestBehavior.AllowGet); }
            }
            else
            {
                // All validation errors are returned together as one newline-separated Name with
                // ID -1, and nothing is saved.
                IdNamePair result = new IdNamePair();
                result.ID = -1;
                result.Name = PasswordError;
                return controller.Json(result, JsonRequestBehavior.AllowGet);
            }
        }

        /// <summary>
        /// Returns an empty string when the password passes, or one message for the failed rule. If
        /// no policy has the given id, the password is accepted without checks. A null password
        /// throws on Length, which is why SaveUser calls this only for a non-null password.
        /// </summary>
        public static string PassowrdComplexity(string Password, int PasswordPolicy)
        {
            var profileModel = new ProfileModel();
            int compId = profileModel.GetCompanyId();
            string strMessage = string.Empty;
            var obj = new PasswordPolicy();
            var lst = obj.LoadPasswordPolicy(compId).ToList().Where(s => s.PolicyID == PasswordPolicy).SingleOrDefault();
            if (lst != null)
            {
                // Length is checked first, so a short password gets only the length message. The
                // complexity code then selects one validator, and each validator is also given the
                // minimum length. A code outside 1 to 6 adds no further check.
                if (lst.MinimumPwdLength <= Password.Length)
                {
                    switch (lst.PwdComplexity)
                    {
                        case 1:
                            if (!UserValidation.CheckAlphabets(Password, lst.MinimumPwdLength))
                            {
                                strMessage = "Only alphabets can be given in password"; break;
                            }
                            break;
                        case 2:
                            if (!UserValidation.CheckAlphaNumeric(Password, lst.MinimumPwdLength))
                            {
                                strMessage = "Alphabets and numerics must be given in the password"; break;
                            }
                            break;
                        case 3:
                            if (!UserValidation.CheckAlphaNumericForStarCase(Password, lst.MinimumPwdLength))
                            {
                                strMessage = "Alphabets and numerics but atleast 1 lower case and 1 upper case alphabet must be given in the password"; break;
                            }
                            break;
                        case 4:
                            if (!UserValidation.CheckNumeric(Password, lst.MinimumPwdLength))
                            {
                                strMessage = "Only numerics can be given in password"; break;
                            }
                            break;
                        case 5:
                            if (!UserValidation.CheckAlphaNumericAndSplCharacters(Password, lst.MinimumPwdLength))
                            {
                                strMessage = "Password must contain alphabets, numerics and special characters"; break;
                            }
                            break;
                        case 6:
                            if (!UserValidation.CheckAlphaNumAndSplChaForStarCase(Password, lst.MinimumPwdLength))
                            {
                                strMessage = "Alphabets, numerics and special characters but atleast 1 lower case and 1 upper case alphabet must be given in the password"; break;
                            }
                            break;
                    }
                }
                else { strMessage = "Password length should be equal or greater than minimum password length"; }
            }
            return strMessage;
        }
    }

    /// <summary>
    /// This is the response shape of GetUsersAndRoles: Users holds id and login-name pairs, and
    /// Roles holds the company's role id-name pairs.
    /// </summary>
    public class UersAndRolesDS
    {
        public List<IdNamePair> Users
        {
            get;
            set;

        }
        public List<IdNamePair> Roles
        {
            get;
            set;
        }
    }
}
