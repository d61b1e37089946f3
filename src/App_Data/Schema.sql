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
