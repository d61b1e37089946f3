using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.Common.DataStructs;
using Focus.Security.DataStructs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace Focus.Security.BL
{
    /// <summary>
    /// The ERP users of a company (mSec_Users).
    /// </summary>
    public class Users
    {
        /// <summary>
        /// Checks the login name and password against the company's users (passwords kept encrypted, an empty one as it is)
        /// and, when they match, records the login in the login log (tPay_LoginUserDetails, status 1).
        /// </summary>
        public LoginStruct Login(string sLoginName, string sPassword, string sDomain, string sMachine, DateTime dLoginTime,
            object oSession, string sOutletCode, int iCompanyId, int iOutletId, int iCounterId, LoginFrom loginFrom)
        {
            string sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
            LoginStruct result = new LoginStruct();
            List<RowValue> users = CommonMethodsRepository.Query(sCompanyCode,
                "select iUserId, sLoginName, sPassword from mSec_Users where sLoginName = @p0", sLoginName);
            if (users.Count == 0)
                result.Status = LoginStatus.UserNotFound;
            else if (Decrypt(Helper.GetStringValue(users[0]["sPassword"])) != (sPassword ?? string.Empty))
                result.Status = LoginStatus.WrongPassword;
            else
            {
                result.Status = LoginStatus.SuccessfulLogin;
                result.iLoginId = Helper.GetIntValue(users[0]["iUserId"]);
                result.strLoginAbbr = Helper.GetStringValue(users[0]["sLoginName"]);
                result.iLogId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                    "insert into tPay_LoginUserDetails (iLoginId, iStatus, iLoginFrom, dDate) values (@p0, 1, @p1, @p2); select scope_identity() as iLogId",
                    result.iLoginId, (int)loginFrom, dLoginTime)[0]["iLogId"]);
            }
            return result;
        }

        /// <summary>
        /// The user with the given id, with the role assigned to it.
        /// </summary>
        public UserData LoadUser(int iUserId, bool bWithPhoto, int iCompanyId)
        {
            List<RowValue> users = CommonMethodsRepository.Query(Helper.GetCompanyCodeById(iCompanyId),
                "select iRoleId from mSec_Users where iUserId = @p0", iUserId);
            return new UserData { ERPRole = new IdNamePair { ID = Helper.GetIntValue(users[0]["iRoleId"]) } };
        }

        /// <summary>
        /// The menus LoadMenus loaded since the list was last set (not kept while it is null).
        /// </summary>
        public static List<UserMenus> lstUserMenus { get; set; }

        /// <summary>
        /// A menu with its caption in the language asked for.
        /// </summary>
        public class UserMenus
        {
            public int MenuId { get; set; }

            public int ParentId { get; set; }

            public string MenuName { get; set; }
        }

        /// <summary>
        /// The groups (UserID the group's id negated, PasswordPolicy 0) and then the users, with their role's name in
        /// ERPRole when bIncludeRole.
        /// </summary>
        public IEnumerable<UserData> LoadAllGroupsandUsers(bool bIncludeRole, int iCompanyId)
        {
            string sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
            List<UserData> list = CommonMethodsRepository.Query(sCompanyCode, "select iGroupId, sName from mSec_UserGroups order by iGroupId")
                .Select(p => new UserData { UserID = -Helper.GetIntValue(p["iGroupId"]), LoginName = Helper.GetStringValue(p["sName"]), Password = string.Empty })
                .ToList();
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            foreach (RowValue p in CommonMethodsRepository.Query(sCompanyCode,
                @"select u.*, r.sRoleName, g.sName sGroupName from mSec_Users u
                left join mSec_Roles r on r.iRoleId = u.iRoleId
                left join mSec_UserGroups g on g.iGroupId = u.iGroupId
                order by u.iUserId"))
            {
                list.Add(new UserData
                {
                    UserID = Helper.GetIntValue(p["iUserId"]),
                    LoginName = Helper.GetStringValue(p["sLoginName"]),
                    Password = Helper.GetStringValue(p["sPassword"]),
                    PasswordPolicy = Helper.GetIntValue(p["iPasswordPolicy"]),
                    UserPhoto = p["imPhoto"] as byte[],
                    Email = Helper.GetStringValue(p["sEmail"]),
                    EmailPwd = Helper.GetStringValue(p["sEmailPwd"]),
                    Mobile = Helper.GetStringValue(p["sMobile"]),
                    Phone = Helper.GetStringValue(p["sPhone"]),
                    DomainUser = Helper.GetStringValue(p["sDomainUser"]),
                    DomainRestrictions = p["sDomainRestrictions"] == null ? null : serializer.Deserialize<DomainRestriction[]>((string)p["sDomainRestrictions"]),
                    SecurityQues = Helper.GetStringValue(p["sSecurityQues"]),
                    SecurityAnswer = Helper.GetStringValue(p["sSecurityAnswer"]),
                    POSData = new UserPOSData { OutletId = Helper.GetIntValue(p["iOutletId"]), CounterId = Helper.GetIntValue(p["iCounterId"]) },
                    LockedTill = Helper.GetIntValue(p["iLockedTill"]),
                    NoOfInvalidAttempts = Helper.GetIntValue(p["iNoOfInvalidAttempts"]),
                    AssignedRoleIds = Helper.GetStringValue(p["sAssignedRoleIds"]).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Helper.GetIntValue).ToArray(),
                    GroupData = new IdNamePair { ID = Helper.GetIntValue(p["iGroupId"]), Name = Helper.GetStringValue(p["sGroupName"]) },
                    ERPRole = new IdNamePair { ID = Helper.GetIntValue(p["iRoleId"]), Name = bIncludeRole ? Helper.GetStringValue(p["sRoleName"]) : null },
                });
            }
            return list;
        }

        /// <summary>
        /// The languages the company supports (ID the language id, Name its description).
        /// </summary>
        public IEnumerable<IdNamePair> GetLanguages(int iCompanyId)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCodeById(iCompanyId), "select iLanguageId, sDescription from cCore_LanguageSupported order by iLanguageId")
                .Select(p => new IdNamePair { ID = Helper.GetIntValue(p["iLanguageId"]), Name = Helper.GetStringValue(p["sDescription"]) });
        }

        /// <summary>
        /// The time zones of the server whose offset from UTC is the given one, written as hours and minutes (5.30 for
        /// +5:30): Name the zone's display name, Tag its id.
        /// </summary>
        public IEnumerable<IdNamePair> GetTimeZones(double dOffset, int iCompanyId)
        {
            int iHours = (int)dOffset;
            TimeSpan offset = new TimeSpan(iHours, (int)Math.Round((dOffset - iHours) * 100), 0);
            return TimeZoneInfo.GetSystemTimeZones().Where(p => p.BaseUtcOffset == offset)
                .Select((p, i) => new IdNamePair(i + 1, p.DisplayName, p.Id));
        }

        /// <summary>
        /// The users' email addresses: Name the login name, Tag the address.
        /// </summary>
        public IEnumerable<IdNamePair> GetUserEmails(int iCompanyId)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCodeById(iCompanyId), "select iUserId, sLoginName, sEmail from mSec_Users order by iUserId")
                .Select(p => new IdNamePair(Helper.GetIntValue(p["iUserId"]), Helper.GetStringValue(p["sLoginName"]), Helper.GetStringValue(p["sEmail"])));
        }

        /// <summary>
        /// The users' ids and login names.
        /// </summary>
        public IEnumerable<IdNamePair> GetUserIdNames(int iCompanyId)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCodeById(iCompanyId), "select iUserId, sLoginName from mSec_Users order by iUserId")
                .Select(p => new IdNamePair { ID = Helper.GetIntValue(p["iUserId"]), Name = Helper.GetStringValue(p["sLoginName"]) });
        }

        /// <summary>
        /// Saves a user, or a group when the password policy in ERPRole.Tag is 0: a new one (UserID 0, which is then
        /// set to the new id) or the one of UserID. The roles of AssignedRoleIds are kept only when bLoadAllRoles.
        /// Returns the id and name saved.
        /// </summary>
        public IdNamePair SaveUser(UserData user, bool bLoadAllRoles, int iCompanyId)
        {
            string sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
            int iPasswordPolicy = Helper.GetIntValue(user.ERPRole.Tag);
            int iId = Math.Abs(user.UserID);
            if (iPasswordPolicy == 0)
            {
                if (iId == 0)
                {
                    iId = NextId(sCompanyCode, "select isnull(max(iGroupId), 0) + 1 as iId from mSec_UserGroups");
                    CommonMethodsRepository.Query(sCompanyCode, "insert into mSec_UserGroups (iGroupId, sName) values (@p0, @p1)", iId, user.LoginName.Trim());
                    user.UserID = iId;
                }
                else
                    CommonMethodsRepository.Query(sCompanyCode, "update mSec_UserGroups set sName = @p1 where iGroupId = @p0", iId, user.LoginName.Trim());
                return new IdNamePair { ID = iId, Name = user.LoginName.Trim() };
            }
            bool bNew = iId == 0;
            if (bNew)
                iId = NextId(sCompanyCode, "select isnull(max(iUserId), 0) + 1 as iId from mSec_Users");
            object[] values =
            {
                iId, user.LoginName.Trim(), user.Password, user.ERPRole.ID, user.Email, user.Mobile, user.Phone, user.EmailPwd, user.DomainUser,
                user.SecurityQues, user.SecurityAnswer, iPasswordPolicy, user.GroupData.ID, user.LockedTill, user.NoOfInvalidAttempts,
                user.POSData.OutletId, user.POSData.CounterId, bLoadAllRoles ? string.Join(",", user.AssignedRoleIds) : string.Empty,
                user.DomainRestrictions == null ? null : new JavaScriptSerializer().Serialize(user.DomainRestrictions), user.UserPhoto,
            };
            CommonMethodsRepository.Query(sCompanyCode, bNew
                ? @"insert into mSec_Users (iUserId, sLoginName, sPassword, iRoleId, sEmail, sMobile, sPhone, sEmailPwd, sDomainUser, sSecurityQues,
                    sSecurityAnswer, iPasswordPolicy, iGroupId, iLockedTill, iNoOfInvalidAttempts, iOutletId, iCounterId, sAssignedRoleIds,
                    sDomainRestrictions, imPhoto)
                    values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19)"
                : @"update mSec_Users set sLoginName = @p1, sPassword = @p2, iRoleId = @p3, sEmail = @p4, sMobile = @p5, sPhone = @p6,
                    sEmailPwd = @p7, sDomainUser = @p8, sSecurityQues = @p9, sSecurityAnswer = @p10, iPasswordPolicy = @p11, iGroupId = @p12,
                    iLockedTill = @p13, iNoOfInvalidAttempts = @p14, iOutletId = @p15, iCounterId = @p16, sAssignedRoleIds = @p17,
                    sDomainRestrictions = @p18, imPhoto = @p19 where iUserId = @p0", values);
            if (bNew)
                user.UserID = iId;
            return new IdNamePair { ID = iId, Name = user.LoginName.Trim() };
        }

        /// <summary>
        /// The menus with their captions in the language; with bPermittedOnly only those that the user's role grants
        /// (through its profiles or its own additions) and does not exclude.
        /// </summary>
        public IEnumerable<UserMenus> LoadMenus(int iUserId, int iLanguageId, int iCompanyId, bool bPermittedOnly)
        {
            List<UserMenus> menus = CommonMethodsRepository.Query(Helper.GetCompanyCodeById(iCompanyId),
                @"select m.iMenuId, m.iParentId, isnull(c.sCaption, m.sMenuName) sMenuName from cPay_Menus m
                left join mSec_MenuCaptions c on c.iMenuId = m.iMenuId and c.iLanguageId = @p0
                where @p1 = 0 or (m.iMenuId in (
                    select pm.iMenuId from mSec_Users u
                    inner join tuPay_Role_Profile rp on rp.iTransId = u.iRoleId
                    inner join tuPay_MenuRights pm on pm.iTransId = rp.iProfileId
                    where u.iUserId = @p2
                    union
                    select rm.iMenuId from mSec_Users u inner join mSec_RoleMenus rm on rm.iRoleId = u.iRoleId and rm.bExclusion = 0
                    where u.iUserId = @p2)
                and m.iMenuId not in (
                    select rm.iMenuId from mSec_Users u inner join mSec_RoleMenus rm on rm.iRoleId = u.iRoleId and rm.bExclusion = 1
                    where u.iUserId = @p2))
                order by m.iMenuId", iLanguageId, Helper.GetBoolToInt(bPermittedOnly), iUserId)
                .Select(p => new UserMenus { MenuId = Helper.GetIntValue(p["iMenuId"]), ParentId = Helper.GetIntValue(p["iParentId"]), MenuName = Helper.GetStringValue(p["sMenuName"]) })
                .ToList();
            if (lstUserMenus != null)
                lstUserMenus.AddRange(menus);
            return menus;
        }

        private static string Decrypt(string sStored)
        {
            return sStored == string.Empty ? sStored : Encryption.Decrypt(sStored);
        }

        private static int NextId(string sCompanyCode, string sQuery)
        {
            return Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode, sQuery)[0]["iId"]);
        }
    }
}
