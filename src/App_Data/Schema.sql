-- The company database (Focus8 followed by the company code) in its plainest working form:
-- only the tables and columns that the site's code reads or writes.

-- The employee master, with each employee's self-service login and the ERP user linked to the employee.
create table mPay_Employee (
    iMasterId int not null primary key,
    sName nvarchar(200),
    sCode nvarchar(100),
    iEmployeeStatus int,
    sLoginName nvarchar(100),
    sPassword nvarchar(100),
    iRoleId int,
    iUserId int,
    bLocked bit,
    dFirstLogin datetime
);

create view vmPay_Employee as select * from mPay_Employee;

-- The ERP users.
create table mSec_Users (
    iUserId int not null primary key,
    sLoginName nvarchar(100) not null,
    sPassword nvarchar(100),
    iRoleId int
);

-- The login log: iStatus 1 for a login, 2 for a log-out.
create table tPay_LoginUserDetails (
    iLogId int identity(1,1) primary key,
    iLoginId int,
    iStatus int,
    iLoginFrom int,
    dDate datetime
);

create table cPay_PreferenceValue_Details (
    iCategoryId int not null,
    iFieldId int not null,
    iValue int
);

create table tPay_FacialRecognition (
    iTransId int not null primary key,
    sDocNo nvarchar(50),
    iEmpId int,
    sRemarks nvarchar(500)
);

-- Geo-tagged attendance punches of the mobile app (GET /Transaction?sEmpId=…&Latitude=…), read by the geofence map.
create table tPay_EmployeeMapPosition (
    iPositionId int identity(1,1) primary key,
    iEmpId int,
    iDateTime bigint,
    fLatitude decimal(18,8),
    fLongitude decimal(18,8),
    iFlag int,
    iGeofenceId int,
    sAdminArea nvarchar(200),
    sSubAdminArea nvarchar(200),
    sSubLocality nvarchar(200),
    sThoroughfare nvarchar(200),
    sCountryName nvarchar(200),
    sPostalCode nvarchar(50),
    iPunchType int,
    sRemarks nvarchar(500)
);

-- Masters, master types, the employee-information report and analytics dashboards.
-- The master types, by name.
create table cCore_MasterTypes (
    iMasterTypeId int not null primary key,
    sName nvarchar(100) not null
);

-- The revisions of the master records of every type, and the field values of each revision.
create table mCore_MasterRevisions (
    iMasterTypeId int not null,
    iMasterId int not null,
    iRevisionId int not null,
    primary key (iMasterTypeId, iMasterId, iRevisionId)
);

create table mCore_MasterFieldValues (
    iMasterTypeId int not null,
    iMasterId int not null,
    iRevisionId int not null,
    sFieldName nvarchar(100) not null,
    sValue nvarchar(max),
    primary key (iMasterTypeId, iMasterId, iRevisionId, sFieldName)
);

-- The payroll components: iType 2 earning, 3 deduction, 4 loan, 5 leave.
create table cPay_Components (
    iComponentId int not null primary key,
    sName nvarchar(200),
    iType int
);

-- The columns of the employee-information report: the employee field, its data-type id, the source its filter
-- draws values from and the master type it links to; the captions by language.
create table cPay_EmployeeInfoColumns (
    iColumnId int not null primary key,
    sFieldName nvarchar(100) not null,
    iDataTypeId int,
    sFilterSource nvarchar(500),
    iMasterTypeId int,
    bHidden bit
);

create table cPay_EmployeeInfoColumnsLanguage (
    iColumnId int not null,
    iLanguageId int not null,
    sCaption nvarchar(200),
    primary key (iColumnId, iLanguageId)
);

-- The analytics dashboards, their dashlets (a chart of an analytics query) and the place of each dashlet on a dashboard.
create table cCore_AnalyticsDashboards (
    iDashboardId int identity(1,1) primary key,
    sName nvarchar(200)
);

create table cCore_AnalyticsDashlets (
    iDashletId int identity(1,1) primary key,
    sName nvarchar(200),
    sChartType nvarchar(50),
    sQuery nvarchar(max)
);

create table cCore_AnalyticsDashboardLayout (
    iDashboardId int not null,
    iDashletId int not null,
    iRow int,
    iColumn int,
    iWidth int,
    iHeight int,
    primary key (iDashboardId, iDashletId)
);

-- Candidates, transfers and promotions, users, roles and profiles, approval flows and recruitment.
-- Recruitment: the positions, the job openings for them (iRequired posts to fill), the interview rounds, the
-- recruiters, the candidates (iStatus 0 applied, 1 shortlisted, 2 approved, 3 hired; sResumeId the file-store id
-- of the résumé) and their interviews (dDate an integer date).
create table mPay_Position (
    iPositionId int not null primary key,
    sName nvarchar(200)
);

create table mPay_JobOpening (
    iJobOpeningId int not null primary key,
    sName nvarchar(200),
    iPositionId int,
    sLocation nvarchar(200),
    iRequired int
);

create table mPay_InterviewRound (
    iRoundId int not null primary key,
    sName nvarchar(200)
);

create table mPay_Recruiter (
    iRecruiterId int not null primary key,
    sName nvarchar(200)
);

create table mPay_Candidate (
    iCandidateId int identity(1,1) primary key,
    sName nvarchar(200) not null,
    sEmail nvarchar(200),
    sMobileNo nvarchar(50),
    iJobOpeningId int,
    iStatus int,
    sResumeId nvarchar(100)
);

create table tPay_InterviewSchedule (
    iTransId int identity(1,1) primary key,
    iCandidateId int not null,
    iRoundId int,
    iRecruiterId int,
    dDate int,
    dRoundTime int
);

-- The columns of mPay_Candidate that the interview list may show, and the columns of the job-opening report.
create table cPay_CandidateFields (
    iFieldId int not null primary key,
    iDataTypeId int,
    sFieldName nvarchar(100) not null,
    sCaption nvarchar(200)
);

create table cPay_JobOpeningReportFields (
    iFieldId int not null primary key,
    sFieldName nvarchar(100) not null,
    sCaption nvarchar(200)
);

-- Each employee's revisions, each in force from iRevisionDate (an integer date): branch, department, designation,
-- grade, and the amounts of the salary components; and the increments (iType 1), transfers (2) and promotions (3)
-- applied, with the revision each made.
create table mPay_EmployeeRevisions (
    iMasterId int not null,
    iRevisionId int not null,
    iRevisionDate int not null,
    iBranchId int,
    iDepartmentId int,
    iDesignationId int,
    iGradeId int,
    primary key (iMasterId, iRevisionId)
);

create table mPay_EmployeeRevisionComponents (
    iMasterId int not null,
    iRevisionId int not null,
    iComponentId int not null,
    fAmount decimal(18,2),
    primary key (iMasterId, iRevisionId, iComponentId)
);

create table tPay_EmpTranPromoIncrement (
    iTransId int identity(1,1) primary key,
    iEmployeeId int not null,
    iType int not null,
    dEffectiveDate int,
    iRevisionId int,
    sRemarks nvarchar(500),
    iCreatedBy int,
    dCreatedDate datetime
);

-- The ERP users' details (iPasswordPolicy the policy of mSec_PasswordPolicy, iGroupId the user's group), and the
-- groups of users.
alter table mSec_Users add sEmail nvarchar(200);
alter table mSec_Users add sMobile nvarchar(50);
alter table mSec_Users add sPhone nvarchar(50);
alter table mSec_Users add sEmailPwd nvarchar(500);
alter table mSec_Users add sDomainUser nvarchar(200);
alter table mSec_Users add sSecurityQues nvarchar(500);
alter table mSec_Users add sSecurityAnswer nvarchar(500);
alter table mSec_Users add iPasswordPolicy int;
alter table mSec_Users add iGroupId int;
alter table mSec_Users add iLockedTill int;
alter table mSec_Users add iNoOfInvalidAttempts int;
alter table mSec_Users add iOutletId int;
alter table mSec_Users add iCounterId int;
alter table mSec_Users add sAssignedRoleIds nvarchar(500);
alter table mSec_Users add sDomainRestrictions nvarchar(max);
alter table mSec_Users add imPhoto varbinary(max);

create table mSec_UserGroups (
    iGroupId int not null primary key,
    sName nvarchar(100) not null
);

-- The roles (iModulePermission: 1 general options, 2 security), their profiles, their own menu additions and
-- exclusions, and the master trees and masters they are restricted to.
create table mSec_Roles (
    iRoleId int not null primary key,
    sRoleName nvarchar(200) not null,
    iPwdPolicyId int,
    iModulePermission int,
    iRoleGroup int,
    iCreatedBy int
);

create table mSec_RoleProfiles (
    iRoleId int not null,
    iProfileId int not null,
    primary key (iRoleId, iProfileId)
);

create table mSec_RoleMenus (
    iRoleId int not null,
    iMenuId int not null,
    iActionId int not null,
    bExclusion bit not null
);

create table mSec_RoleMasterTrees (
    iRoleId int not null,
    iMasterTypeId int not null,
    iTreeId int
);

create table mSec_RoleMasterRestrictions (
    iRoleId int not null,
    iMasterTypeId int not null,
    iMasterId int not null
);

-- The profiles: the actions they grant on each menu.
create table mSec_Profiles (
    iProfileId int not null primary key,
    sProfileName nvarchar(200) not null
);

create table mSec_ProfileMenus (
    iProfileId int not null,
    iMenuId int not null,
    iActionId int not null
);

-- The menus (a tree by iParentId), their captions by language, and the actions a menu may grant.
create table mSec_Menus (
    iMenuId int not null primary key,
    iParentId int,
    sMenuName nvarchar(200)
);

create table mSec_MenuCaptions (
    iMenuId int not null,
    iLanguageId int not null,
    sCaption nvarchar(200),
    primary key (iMenuId, iLanguageId)
);

create table mSec_MenuActions (
    iActionId int not null primary key,
    sActionName nvarchar(100),
    sCaption nvarchar(200)
);

-- The password policies: iPwdComplexity 1 alphabets, 2 alphanumeric, 3 with both cases, 4 numeric, 5 with special
-- characters, 6 with special characters and both cases; other values any.
create table mSec_PasswordPolicy (
    iPolicyId int not null primary key,
    sPolicyName nvarchar(100) not null,
    iPwdComplexity int,
    iMinimumPwdLength int,
    iLockOutPeriod int,
    iNoOfInvalidAttempts int
);

create table mSec_SecurityQuestions (
    iQuestionId int not null primary key,
    sQuestion nvarchar(500)
);

-- The list layouts (iViewType) of the screens each role may see.
create table cPay_LayoutSecurity (
    iRoleId int not null,
    iScreenId int not null,
    iViewType int not null
);

-- The approval flows: at each level of a module's flow the authoriser, a user (iUserTypeId 1) or a role (2).
create table cPay_AuthorizationFlow (
    iModuleId int not null,
    iLevel int not null,
    iUserTypeId int not null,
    iUserId int not null,
    primary key (iModuleId, iLevel)
);

-- The modules, the print layouts of their documents and the standard layout of each module by language.
create table cPay_Modules (
    iModuleId int not null primary key,
    sModuleName nvarchar(200)
);

create table cPay_PrintLayouts (
    iTemplateId int not null primary key,
    iModuleId int not null,
    sName nvarchar(200),
    sLayout nvarchar(max)
);

create table cPay_StandardPrintLayouts (
    iModuleId int not null,
    iLanguageId int not null,
    iTemplateId int not null,
    primary key (iModuleId, iLanguageId)
);

-- The captions the company gave the fields of the modules.
create table cPay_RenameLabels (
    iModuleId int not null,
    iFieldId int not null,
    sFieldName nvarchar(100),
    sCaption nvarchar(200),
    primary key (iModuleId, iFieldId)
);

-- The master types on the list screens, grouped by the application they belong to (bERPModule 1 for the ERP's).
create table cPay_MasterTypeApps (
    iMasterTypeId int not null primary key,
    iModuleId int,
    iAppId int,
    sAppName nvarchar(200),
    bERPModule bit
);

-- The assessment years of Form 16, the languages the company supports, and the texts of the resources by language.
create table mPay_AssessmentMaster (
    iMasterId int not null primary key,
    sName nvarchar(100)
);

create table cCore_LanguageSupported (
    iLanguageId int not null primary key,
    sDescription nvarchar(100)
);

create table cCore_Resources (
    sKey nvarchar(200) not null,
    iLanguageId int not null,
    sValue nvarchar(max),
    primary key (sKey, iLanguageId)
);
