-- The company database (Focus8 followed by the company code) in its plainest working form:
-- only the tables and columns that the site's code reads or writes.

-- The employee master, with each employee's self-service login and the ERP user linked to the employee; iStatus 5 marks
-- a deleted record, bGroup a group of employees.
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
    dFirstLogin datetime,
    iStatus int,
    bGroup bit,
    iDesignation int,
    iPhoto varbinary(max)
);

create view vmPay_Employee as select * from mPay_Employee;

-- The ERP users (sPassword encrypted as Focus.Security.BL.Encryption does, iPasswordPolicy the policy of
-- mSec_PasswordPolicy, iGroupId the user's group).
create table mSec_Users (
    iUserId int not null primary key,
    sLoginName nvarchar(100) not null,
    sPassword nvarchar(500),
    iRoleId int,
    sEmail nvarchar(200),
    sMobile nvarchar(50),
    sPhone nvarchar(50),
    sEmailPwd nvarchar(500),
    sDomainUser nvarchar(200),
    sSecurityQues nvarchar(500),
    sSecurityAnswer nvarchar(500),
    iPasswordPolicy int,
    iGroupId int,
    iLockedTill int,
    iNoOfInvalidAttempts int,
    iOutletId int,
    iCounterId int,
    sAssignedRoleIds nvarchar(500),
    sDomainRestrictions nvarchar(max),
    imPhoto varbinary(max)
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
    iType int,
    sAbbreviation nvarchar(50)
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
-- Self-service home: menus and their rights, reporting lines, page layouts and fields, tab rights, the message
-- board, dashboards and dashlets.

-- The menus; iModuleId is the screen or report behind a menu.
create table cPay_Menus (
    iMenuId int not null primary key,
    sMenuName nvarchar(200),
    iParentId int,
    iModuleId int,
    iSequence int
);

-- The menus a profile (iTransId) grants, a row for each action (mSec_MenuActions) granted on a menu.
create table tuPay_MenuRights (
    iTransId int not null,
    iMenuId int not null,
    iActionId int
);

-- The profiles of a role (iTransId).
create table tuPay_Role_Profile (
    iTransId int not null,
    iProfileId int not null
);

-- The rights of a profile (iTransId) on the tabs of a master: iActions above 1 shows the tab.
create table tuPay_MasterTabRights (
    iTransId int not null,
    iModuleId int,
    iTabId int,
    iActions int
);

-- The revisions of the employee master, each in force from iRevisionDate: the manager each employee reports to, the
-- pay group, the last working day, the joining day (int dates), branch, department, designation and grade.
create table muPay_Employee (
    iMasterId int not null,
    iRevisionId int not null,
    iReportingTo int,
    iPayGroup int,
    dLastWorkingDate int,
    iRevisionDate int,
    dDateofJoining int,
    iBranchId int,
    iDepartmentId int,
    iDesignationId int,
    iGradeId int,
    iPayBatchId int,
    primary key (iMasterId, iRevisionId)
);

-- The message board: items for one employee, or for all (iEmpId 0), shown from iFromDate to iToDate (integer
-- dates; 0 for no end).
create table tPay_MessageBoard (
    iMessageId int not null primary key,
    sSubject nvarchar(200),
    sMessage nvarchar(2000),
    iEmpId int,
    iFromDate int,
    iToDate int
);

-- The dashboards of a user, or of all users (iUserId 0).
create table cCore_DashBoard (
    iDashBoardId int not null primary key,
    sName nvarchar(200),
    iUserId int,
    bSetAsDefault bit
);

-- The dashlets placed on a dashboard for a user, or for all (iUserId 0).
create table cCore_DashBoardCustomization (
    iDashBoardId int not null,
    iUserId int,
    iDashletId int not null,
    iSequence int
);

-- The dashlets: the chart type and the query of the data (first column the x axis, then a column a series; @p0 is
-- the user's id).
create table cCore_Dashlets (
    iDashletId int not null primary key,
    iModuleId int,
    iDashletType int,
    sQuery nvarchar(max)
);

-- Time cards: imported swipes saved as swipe cards, and what they are checked against.

-- The pay groups' revisions: pay frequency and pay-tag set in force from dDateofRevision on.
create table cPay_PayGroup_Details (
    iPayGroupId int not null,
    dDateofRevision int not null,
    iPayFrequencyId int,
    iPayTagId int,
    iLeaveId int,
    iDailyInputId int,
    iPriorityId int,
    primary key (iPayGroupId, dDateofRevision)
);

-- The periods of the pay frequencies.
create table cuPay_PayFrequencyPeriod_Details (
    iPayFrequencyPeriodId int not null primary key,
    iPayFrequencyId int,
    dFromDate int,
    dToDate int,
    sPeriodName nvarchar(100),
    iLock int
);

-- The pay tags of each tag set, in order, and the employees' values of them.
create table cPay_PayTags_Details (
    iPayTagId int not null,
    iSequence int not null,
    iModuleId int,
    iERPModuleId int,
    primary key (iPayTagId, iSequence)
);

create table mPay_EmployeeTags (
    iMasterId int not null,
    iModuleId int not null,
    dDateofRevision int not null,
    sValue nvarchar(100),
    primary key (iMasterId, iModuleId, dDateofRevision)
);

-- Weekly offs (iWeekDay 1 Sunday to 7 Saturday) and holidays of the pay groups.
create table cPay_WeeklyOff (
    iPayGroupId int not null,
    iWeekDay int not null,
    primary key (iPayGroupId, iWeekDay)
);

create table cPay_Holidays (
    iPayGroupId int not null,
    dDate int not null,
    bOptional bit not null default 0,
    primary key (iPayGroupId, dDate)
);

-- The shift of each employee and day.
create table tPay_ShiftDailyAssignment_Details (
    iBodyId int identity(1,1) primary key,
    iEmpId int,
    iShiftId int,
    dDateIn int,
    iShiftAssignmentId int,
    dDateOut int
);

create table tPay_LeaveApplication (
    iTransId int identity(1,1) primary key,
    iEmpId int,
    dFromDate int,
    dToDate int,
    fDuration decimal(10,2),
    iHalfDay int,
    sDocNo nvarchar(50),
    dDate int,
    iLeaveType int,
    iLeaveGroupType int,
    iPaymentType int,
    sContactNumber nvarchar(50),
    iSubEmployee int,
    sAddress nvarchar(500),
    sReasonForLeave nvarchar(500),
    bIsExcelPlugIn bit
);

-- The next document number of each document-number field.
create table cPay_DocumentNumber (
    iTypeId int not null,
    iFieldId int not null,
    iNextNo int not null,
    primary key (iTypeId, iFieldId)
);

-- The time cards' numbers start at 1.
insert into cPay_DocumentNumber (iTypeId, iFieldId, iNextNo) values (0, 77443, 1);

create table tPay_SwipeCard (
    iTransId int identity(1,1) primary key,
    sDocNo nvarchar(50),
    iSwipeType int,
    iEmpId int,
    iPayCode int,
    iPayFrequencyPeriodId int,
    dFromDate int,
    dToDate int
);

create table tPay_SwipeCard_Details (
    iBodyId int identity(1,1) primary key,
    iSwipeCardId int,
    iEmpId int,
    iShiftId int,
    dDateIn int,
    dTimeIn int,
    dDateOut int,
    dTimeOut int,
    iSwipeCodeId int,
    iHiddenStatus int,
    sLeaveGroupName nvarchar(100)
);

-- The tags of each swipe, in order.
create table tPay_SwipeCard_Tags (
    iBodyId int not null,
    iPosition int not null,
    sValue nvarchar(100),
    primary key (iBodyId, iPosition)
);

-- Attendance terminals, mobile devices and geofences.
create view vPay_Employee as select * from mPay_Employee;

create table cPay_AttendanceStatus (
    iStatusId int not null primary key,
    sName nvarchar(100)
);

-- The punches of the attendance terminals: the employee's code, the day, and the time on 1899-12-30.
create table tPay_TempSwipedata (
    sEmpId nvarchar(100),
    dDate datetime,
    sTime datetime
);

-- The company's geofences: a centre and a radius in metres.
create table cPay_Geofence (
    iGeofenceId int not null primary key,
    sName nvarchar(200),
    fLatitude decimal(18,8),
    fLongitude decimal(18,8),
    fRadius decimal(18,2)
);

create table tPay_DeviceRegistration (
    iTransId int identity(1,1) primary key,
    sMachineId nvarchar(200),
    iEmpId int
);
GO

-- A rule procedure of the mobile app (POST /DeviceRegister): the employee's values as key and value rows.
create procedure pPay_EmployeeRuleValues @iEmpId int
as
select 'sName' sKey, sName sValue from mPay_Employee where iMasterId = @iEmpId
union all select 'sCode', sCode from mPay_Employee where iMasterId = @iEmpId
union all select 'sDeviceId', sMachineId from tPay_DeviceRegistration where iEmpId = @iEmpId
GO
-- Field customisation: the custom fields of the modules' screens, the layouts they are placed on, and the
-- extra fields of the masters.

-- The modules; bFormCustomizable 1 for those whose forms take custom fields.
create table cPay_Modules (
    iModuleId int not null primary key,
    sModuleName nvarchar(200),
    bFormCustomizable bit,
    iScreenType int
);

-- The core definition of each field.
create table cCore_Fields (
    iFieldId int not null primary key,
    sFieldName nvarchar(100),
    sCaption nvarchar(200),
    iDataTypeId int
);

-- The module (iTypeId) of each field of the modules, and its table: bTableType 0 header, 1 body.
create table vPay_Fields (
    iFieldId int not null,
    iTypeId int,
    bTableType bit,
    iLanguageId int,
    iTabId int,
    sGroupCaption nvarchar(200),
    iTabSequence int,
    sCaption nvarchar(200),
    sFieldName nvarchar(100),
    sTableName nvarchar(100),
    iDataTypeId int,
    bHidden bit
);

-- The HRMS part of a field's definition. iGroupId is its module field group (cPay_FieldGroups); a field
-- taking its values from a master links it in iLinkMasterId, or a pay tag in iTagId.
create table cPay_FieldInfo (
    iFieldId int not null primary key,
    iGroupId int,
    bGroupType bit,
    iFieldOrder int,
    sApiField nvarchar(100),
    iDisplayControlType int,
    iMinSize int,
    iMaxSize int,
    iDisplayType int,
    sDefaultValue nvarchar(500),
    iIntervalValue int,
    MaximumValue decimal(18,6),
    dMinimumValue decimal(18,6),
    dMaximumValue decimal(18,6),
    sExternalDisplayMember nvarchar(100),
    sExternalValueMember nvarchar(100),
    iLinkMasterId int,
    iTagId int
);

-- The field groups of the modules, of two kinds (bGroupType 0 header, 1 body), named by language.
create table cPay_FieldGroups (
    iGroupId int not null,
    iModuleId int,
    bGroupType bit,
    iLanguageId int,
    sGroupName nvarchar(200)
);

-- The filter rules of the fields that take their values from a master, in the order of iRuleNo.
create table cPay_FieldMasterTable (
    iFieldId int not null,
    iRuleNo int,
    iConjunction int,
    iFilterOnColumn int,
    sFilterOnColumnName nvarchar(100),
    iOperator int,
    iCompareWith int,
    sFilterField nvarchar(200)
);

-- The numbering of the fields whose values count up.
create table cPay_ModuleFieldsIncrement (
    iFieldId int not null,
    sPrefix nvarchar(50),
    iStartNumber int
);

-- The pay tags fields can take their values from: a table with its display and value columns.
create table cPay_Tags (
    iTagId int not null primary key,
    sTableName nvarchar(100),
    sDisplayMember nvarchar(100),
    sValueMember nvarchar(100)
);

-- The layouts of the modules' screens; a new custom field goes on the module's default layout of type 2.
create table cPay_Layout (
    iLayoutId int not null primary key,
    iLayoutType int,
    iModuleId int,
    sLayoutName nvarchar(200),
    bIsDefault bit
);

-- The groups of the layouts.
create table cPay_PageViewGroups (
    iGroupId int not null primary key,
    iLayoutId int,
    sGroupName nvarchar(200),
    sCaption nvarchar(200),
    bIsHideGroup bit
);

-- The fields placed in the groups of the layouts: header (bTableType 0) or body (1), position and span.
create table cPay_PageViewField (
    iLayoutId int not null,
    iGroupId int,
    iFieldId int not null,
    bTableType bit,
    iRowIndex int,
    iColIndex int,
    iRowSpan int,
    iColSpan int,
    sCaption nvarchar(200),
    iDisplayControlType int,
    sDefaultValue nvarchar(500),
    iDisplayOrder int,
    iType int,
    bInternalStdField bit
);

-- The master types with the table of their masters (iMasterId, sName).
create table cCore_MasterTypes (
    iMasterTypeId int not null primary key,
    sTableName nvarchar(100),
    sName nvarchar(100)
);

-- The extra fields of the masters: each a column (sFieldName) of its master type's table.
create table cCore_ExtraFields (
    iFieldId int not null primary key,
    iMasterTypeId int,
    sFieldName nvarchar(100),
    iDataType int,
    iSize int,
    sDefaultValue nvarchar(500)
);

-- The captions of the extra fields by language (0 the base language).
create table cCore_ExtraFieldCaptions (
    iFieldId int not null,
    iLanguageId int not null,
    sCaption nvarchar(200)
);

-- The languages the company supports; bAlternate 1 marks its alternate language.
create table cCore_LanguageSupported (
    iLanguageId int not null primary key,
    sDescription nvarchar(100),
    bAlternate bit
);

-- Screens and transactions: the masters that fields link to, list items, payroll results, and the tables of a
-- layout-driven screen.
-- The masters that fields link to (iLinkId): the table (with an alias when conditions use one) and its columns.
create table cPay_LinkMasters (
    iLinkId int not null primary key,
    sTableName nvarchar(200),
    sValueMember nvarchar(100),
    sDisplayMember nvarchar(100),
    sParentMember nvarchar(100)
);

insert into cPay_LinkMasters (iLinkId, sTableName, sValueMember, sDisplayMember, sParentMember)
    values (2996, 'vPay_EmployeeCombo e', 'e.iMasterId', 'e.sName', null);

create table tPay_ListMaster (
    iTransId int not null primary key,
    sName nvarchar(200),
    iListType int,
    iTypeId int,
    iReferenceValue int,
    sCode nvarchar(50),
    sDescription nvarchar(500)
);

-- Payroll results: the amount of each component of an employee's pay for a pay date (an integer date).
create table tPay_PayrollResults (
    iEmpId int not null,
    iPayDate int not null,
    iComponentId int not null,
    sComponent nvarchar(100),
    fAmount decimal(18,2)
);

-- A layout-driven screen's tables: expense claims (header) and their items (grid).
create table tPay_ExpenseClaim (
    iTransId int not null primary key,
    sDocNo nvarchar(50),
    iEmpId int,
    iDate int,
    sRemarks nvarchar(500)
);

create table tPay_ExpenseClaimItems (
    iTransId int not null,
    sItem nvarchar(200),
    fAmount decimal(18,2)
);

-- The chatbot: the employees' chatbot history, the Dialogflow agent settings (their key file in the file store),
-- the common master fields, the dynamic Cube.js schema (members as JSON by name), and what the fulfilment's
-- receivables answers read: vouchers (header, lines, references, item lines, line tags), the tags the ERP engine
-- lists, and their masters.
create table tPay_ChatbotHistory (
    iHistoryId int identity(1,1) primary key,
    iEmpId int,
    sModuleName nvarchar(100),
    sQuestion nvarchar(max),
    sAnswer nvarchar(max),
    dDate datetime
);

create table cPay_DialogflowSettings (
    iSettingId int not null primary key,
    bIsDialogflowCX bit,
    sProjectId nvarchar(200),
    sAgentId nvarchar(200),
    sLocation nvarchar(100),
    sLanguageCode nvarchar(20),
    FileUploadGUID nvarchar(50)
);

create table cCore_CommonMasterFields (
    iMasterTypeId int not null,
    iFieldId int not null,
    sFieldName nvarchar(100),
    sCaption nvarchar(200),
    iDataType int
);

create table cPay_DynamicSchemaCube (
    iCubeId int not null primary key,
    sName nvarchar(100),
    sSql nvarchar(max),
    sMeasures nvarchar(max),
    sDimensions nvarchar(max),
    sSegments nvarchar(max),
    sJoins nvarchar(max)
);

-- Dates are integers, (year << 16) | (month << 8) | day; the voucher type's high byte is its group (0x0D00 sales).
create table tCore_Header_0 (
    iHeaderId int not null primary key,
    iVoucherType int,
    sVoucherNo nvarchar(50),
    iDate int,
    bUpdateFA bit,
    bUpdateStocks bit,
    bSuspended bit
);

-- A voucher line: iBookNo the account it is posted to, iCode the other account; mAmount2 and mAmount1 their sides.
create table tCore_Data_0 (
    iBodyId int not null primary key,
    iHeaderId int,
    iTransactionId int,
    iType int,
    iCode int,
    iBookNo int,
    iFaTag int,
    iInvTag int,
    mAmount1 decimal(18,2),
    mAmount2 decimal(18,2),
    mOriginalAmount decimal(18,2),
    iDueDate int,
    bSuspendUpdateFA bit
);

-- Bill references: iRefType 0 the bill itself (iRef its reference), others its adjustments.
create table tCore_Refrn_0 (
    iRef int,
    iRefType int,
    iBodyId int,
    iCode int,
    mAmount decimal(18,2),
    mBaseAmount decimal(18,2),
    iDueDate int
);

create table tCore_Indta_0 (
    iBodyId int not null,
    iProduct int,
    fQuantity decimal(18,4),
    mRate decimal(18,2),
    mGross decimal(18,2)
);

create table tCore_Data_Tags_0 (
    iBodyId int not null,
    iTagId int not null,
    iTagValue int
);

-- The tags the ERP engine lists (its master table is mCore_ followed by the name); bFaTag and bInvTag mark the
-- tags that voucher lines carry in iFaTag and iInvTag.
create table cCore_Tags (
    iTagId int not null primary key,
    sName nvarchar(100),
    bFaTag bit,
    bInvTag bit
);

insert into cCore_Tags (iTagId, sName, bFaTag, bInvTag) values (1, 'Account', 0, 0);
insert into cCore_Tags (iTagId, sName, bFaTag, bInvTag) values (2, 'Product', 0, 0);

-- iAccountType 1, 2 and 35 are cash and bank accounts; a master with children (iParentId) is a group.
create table mCore_Account (
    iMasterId int not null primary key,
    sName nvarchar(200),
    iParentId int,
    iAccountType int
);

create table mCore_Product (
    iMasterId int not null primary key,
    sName nvarchar(200),
    iParentId int
);

-- Leave: applications, balances, groups, encashment and return from leave.

create view vPay_EmployeeRevisions as select iMasterId, iRevisionId, iRevisionDate from muPay_Employee;

-- Each revision of each employee, with the master's fields.
create view vaPay_Employee as
select m.iMasterId, m.sName, m.iEmployeeStatus, m.iStatus, m.bGroup, r.iRevisionId, r.iRevisionDate, r.iPayGroup, r.dLastWorkingDate
from mPay_Employee m inner join muPay_Employee r on r.iMasterId = m.iMasterId;

-- The employees as the combo lists (link 2996) show them, with the day of their first revision.
create view vPay_EmployeeCombo as
select m.iMasterId, m.sName, (select min(r.iRevisionDate) from muPay_Employee r where r.iMasterId = m.iMasterId) iRevisionDate
from mPay_Employee m;

-- The employees' names by language.
create table mPay_EmployeeLanguage (
    iMasterId int not null,
    iLanguageId int not null,
    sName nvarchar(200),
    primary key (iMasterId, iLanguageId)
);

-- The pay groups, and the leave template of each revision.
create table cPay_PayGroup (
    iPayGroupId int not null primary key
);

-- The leave templates and their leave groups: each group (iLeaveDetailsId) grants iTotalLeaves days of a leave
-- component from dDateOfRevision on, may leave weekly offs and public holidays out of the days taken, may be
-- encashed, and may be annual leave (iIsAnnualLeave 1, the time card's leave of payFrequencyEmp).
create table cPay_Leave (
    iTemplateId int not null primary key
);

create table cPay_Leave_Details (
    iLeaveDetailsId int not null primary key,
    iTemplateId int not null,
    iComponentId int not null,
    dDateOfRevision int not null,
    iExcludeWeeklyOffs int,
    iExcludePublicHolidays int,
    iTotalLeaves int,
    bEncashable bit,
    iIsAnnualLeave int
);

create table cPay_ComponentsLanguage (
    iComponentId int not null,
    iLanguageId int not null,
    primary key (iComponentId, iLanguageId)
);

-- The leave encashments (document number field 76869) of the pay periods, with the days encashed of each leave
-- component.
create table tPay_LeaveEncashment (
    iTransId int identity(1,1) primary key,
    sDocNo nvarchar(50),
    iEmpId int,
    dDate int,
    iPayFrequencyPeriodId int,
    iPaymentType int,
    sRemarks nvarchar(500)
);

create table tPay_LeaveEncashment_Details (
    iTransId int not null,
    iLeaveType int not null,
    fEncash decimal(10,2),
    primary key (iTransId, iLeaveType)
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

-- The amounts of the salary components of each revision of an employee (muPay_Employee); and the increments (iType 1),
-- transfers (2) and promotions (3) applied, with the revision each made.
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

-- The groups of ERP users.
create table mSec_UserGroups (
    iGroupId int not null primary key,
    sName nvarchar(100) not null
);

-- The roles (iModulePermission: 1 general options, 2 security; their profiles in tuPay_Role_Profile), their own menu
-- additions and exclusions, and the master trees and masters they are restricted to.
create table mSec_Roles (
    iRoleId int not null primary key,
    sRoleName nvarchar(200) not null,
    iPwdPolicyId int,
    iModulePermission int,
    iRoleGroup int,
    iCreatedBy int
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

-- The profiles (the actions they grant on each menu in tuPay_MenuRights).
create table mSec_Profiles (
    iProfileId int not null primary key,
    sProfileName nvarchar(200) not null
);

-- The captions of the menus (cPay_Menus) by language, and the actions a menu may grant.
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

create table cCore_Resources (
    sKey nvarchar(200) not null,
    iLanguageId int not null,
    sValue nvarchar(max),
    primary key (sKey, iLanguageId)
);

-- Timesheets, overtime, pay frequencies, gross values, payroll components, shift assignment and reports.

-- The values of daily-input components on a swipe.
create table tPay_SwipeCard_DailyInputs (
    iBodyId int not null,
    iComponentId int not null,
    fValue decimal(18,4),
    primary key (iBodyId, iComponentId)
);

-- The program settings (one row).
create table cPay_Settings (
    iDailyPayrollEntryType int,
    bIsMultiSwipe int,
    bAllowFILO int
);

-- The shifts: start and end times as (hour << 16) | (minute << 8) | second.
create table cPay_Shifts (
    iShiftId int not null primary key,
    sName nvarchar(100),
    iTimeIn int,
    iTimeOut int
);

-- The CTC-matrix shifts: the shifts of each revision, and the tag values (by ERP module) an employee needs for it.
create table cPay_CtcMatrixShift (
    iCtcMatrixShiftId int not null,
    dDateofRevision int not null,
    iShiftId int not null,
    primary key (iCtcMatrixShiftId, dDateofRevision, iShiftId)
);

create table cPay_CtcMatrix (
    iCtcMatrixShiftId int not null,
    iERPModuleId int not null,
    sTagValue nvarchar(100),
    primary key (iCtcMatrixShiftId, iERPModuleId)
);

-- The payroll tags, in their order: the field of each (iModuleId) and its module in the ERP.
create table cPay_PayrollTags (
    iSequence int not null primary key,
    iModuleId int,
    iERPModuleId int
);

-- The overtime priorities of the pay groups: the kinds of overtime they pay, in order.
create table cPay_Priority_OverTime (
    iPriorityId int not null,
    iSequence int not null,
    sType nvarchar(50),
    primary key (iPriorityId, iSequence)
);

-- Overtime forms (bCompOff 1: granting compensatory off) and timesheet top-ups of daily-input components.
create table tPay_OTForm (
    iTransId int identity(1,1) primary key,
    iEmpId int,
    dDate int,
    fHours decimal(10,2),
    bCompOff bit
);

create table tPay_TimeSheetTopUp (
    iEmpId int not null,
    dDate int not null,
    iComponentId int not null,
    fValue decimal(18,4),
    primary key (iEmpId, dDate, iComponentId)
);

-- Daily payroll inputs made from the timesheets, a record per employee and pay period with a detail per day, and
-- their roll-up into the monthly payroll of the period, a row per employee and tag combination (sTags).
create table tPay_DailyPayroll (
    iTransId int identity(1,1) primary key,
    iEmpId int,
    iPayGroupId int,
    iPayFrequencyPeriodId int,
    dFromDate int,
    dToDate int,
    iEntryType int,
    sOTType nvarchar(50)
);

create table tPay_DailyPayroll_Details (
    iBodyId int identity(1,1) primary key,
    iTransId int,
    dDate int,
    iShiftId int,
    fWorkedHours decimal(10,2),
    fNormalHours decimal(10,2),
    fOTHours decimal(10,2),
    fHolidayOTHours decimal(10,2),
    fPresent decimal(4,2),
    fLeave decimal(4,2),
    fCompOff decimal(10,2),
    sTags nvarchar(500)
);

create table tPay_DailyPayroll_Inputs (
    iBodyId int not null,
    iComponentId int not null,
    fValue decimal(18,4),
    primary key (iBodyId, iComponentId)
);

create table tPay_MonthlyPayroll (
    iEmpId int not null,
    iPayFrequencyPeriodId int not null,
    sTags nvarchar(500) not null,
    iPayGroupId int,
    fWorkedHours decimal(10,2),
    fNormalHours decimal(10,2),
    fOTHours decimal(10,2),
    fHolidayOTHours decimal(10,2),
    fPresentDays decimal(6,2),
    fLeaveDays decimal(6,2),
    fCompOff decimal(10,2),
    sBatchCode nvarchar(50),
    primary key (iEmpId, iPayFrequencyPeriodId, sTags)
);

create table tPay_MonthlyPayroll_Inputs (
    iEmpId int not null,
    iPayFrequencyPeriodId int not null,
    sTags nvarchar(500) not null,
    iComponentId int not null,
    fValue decimal(18,4),
    primary key (iEmpId, iPayFrequencyPeriodId, sTags, iComponentId)
);

-- The employees' salary: the value of each component from dDateofRevision on.
create table tPay_EmployeeSalary (
    iEmpId int not null,
    iComponentId int not null,
    dDateofRevision int not null,
    fValue decimal(18,2),
    primary key (iEmpId, iComponentId, dDateofRevision)
);

-- Shift-assignment documents (iType 1 a weekly plan) and their weekly plans (iWeekDay1 Sunday to iWeekDay7 Saturday).
create table tPay_ShiftAssignment (
    iTransId int identity(1,1) primary key,
    sDocNo nvarchar(50),
    iType int,
    dFromDate int,
    dToDate int
);

create table tPay_ShiftWeeklyAssignment_Details (
    iBodyId int identity(1,1) primary key,
    iShiftAssignmentId int,
    iEmpId int,
    iWeekDay1 int,
    iWeekDay2 int,
    iWeekDay3 int,
    iWeekDay4 int,
    iWeekDay5 int,
    iWeekDay6 int,
    iWeekDay7 int
);

-- The pay settings, by name.
create table cPay_PaySettings (
    sName nvarchar(100) not null primary key,
    sValue nvarchar(200)
);

-- The system parameters (iType 1 PT, 2 PF, 3 ESI, 4 ETDS, 5 gratuity) and their revisions, each revision's
-- details as XML.
create table cPay_SystemParameters (
    iSysParameterId int identity(1,1) primary key,
    iType int,
    sName nvarchar(100),
    sDescription nvarchar(500)
);

create table cPay_SystemParameter_Revisions (
    iRevisionId int identity(1,1) primary key,
    iSysParameterId int,
    dDateOfRevision int,
    dDateOfApplicable int,
    sData nvarchar(max)
);

-- The templates of the components by type (as cPay_Components.iType) and the revisions of their components, each
-- revision's details as XML.
create table cPay_Templates (
    iTemplateId int identity(1,1) primary key,
    iType int,
    sName nvarchar(100),
    sDescription nvarchar(500),
    bDefault bit
);

create table cPay_Template_Details (
    iDetailsId int identity(1,1) primary key,
    iTemplateId int,
    iComponentId int,
    dDateOfRevision int,
    dDateOfApplicable int,
    sData nvarchar(max)
);

-- The pay frequencies and their revisions; their periods are in cuPay_PayFrequencyPeriod_Details.
create table cPay_PayFrequency (
    iPayFrequencyId int identity(1,1) primary key,
    sName nvarchar(100),
    bDefault bit
);

create table cPay_PayFrequency_Details (
    iPayFrequencyDetailsId int identity(1,1) primary key,
    iPayFrequencyId int,
    dDateofApplicable int,
    dDateofRevision int,
    iFrequencies int
);

-- The options of the message board's polls, and the designations.
create table tPay_MessageBoardPollOptions (
    iOptionId int not null primary key,
    iMessageId int,
    sOption nvarchar(200)
);

create table mPay_Designation (
    iMasterId int not null primary key,
    sName nvarchar(200)
);
