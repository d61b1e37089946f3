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

-- Screens and transactions: the modules (screens) and menus, the fields and layouts of the layout-driven screens,
-- the masters that fields link to, list items, payroll results, time cards, and the tables of a layout-driven screen.
create table cPay_Modules (
    iModuleId int not null primary key,
    sModuleName nvarchar(200),
    iScreenType int
);

create table cPay_Menus (
    iMenuId int not null primary key,
    iModuleId int
);

-- A field of a module (iTypeId): its column, the table holding it, and whether that is the header (bTableType 0) or a grid (1).
create table cCore_Fields (
    iFieldId int not null primary key,
    iTypeId int,
    bTableType int,
    sFieldName nvarchar(100),
    sTableName nvarchar(100),
    iDataTypeId int
);

create table cPay_FieldInfo (
    iFieldId int not null primary key,
    iGroupId int,
    sDefaultValue nvarchar(500),
    iDisplayControlType int,
    iFieldOrder int
);

create view vPay_Fields as
    select CF.iFieldId, CF.iTypeId, CF.bTableType, CF.sFieldName, CF.sTableName, CF.iDataTypeId,
           FI.iGroupId, FI.sDefaultValue, FI.iDisplayControlType, FI.iFieldOrder
    from cCore_Fields CF left join cPay_FieldInfo FI on FI.iFieldId = CF.iFieldId;

create table cPay_Layout (
    iLayoutId int not null primary key,
    iLayoutType int,
    iModuleId int,
    sLayoutName nvarchar(200),
    bIsDefault bit
);

create table cPay_PageViewGroups (
    iGroupId int not null,
    iLayoutId int not null,
    sGroupName nvarchar(100),
    sCaption nvarchar(200)
);

create table cPay_PageViewField (
    iLayoutId int not null,
    iGroupId int,
    iFieldId int not null,
    sCaption nvarchar(200),
    iRowIndex int,
    iColIndex int,
    iRowSpan int,
    iColSpan int
);

-- The masters that fields link to (iLinkId): the table (with an alias when conditions use one) and its columns.
create table cPay_LinkMasters (
    iLinkId int not null primary key,
    sTableName nvarchar(200),
    sValueMember nvarchar(100),
    sDisplayMember nvarchar(100),
    sParentMember nvarchar(100)
);

insert into cPay_LinkMasters (iLinkId, sTableName, sValueMember, sDisplayMember, sParentMember)
    values (2996, 'mPay_Employee e', 'e.iMasterId', 'e.sName', null);

create table tPay_ListMaster (
    iTransId int not null primary key,
    sName nvarchar(200),
    iListType int
);

-- Payroll results: the amount of each component of an employee's pay for a pay date (an integer date).
create table tPay_PayrollResults (
    iEmpId int not null,
    iPayDate int not null,
    iComponentId int not null,
    sComponent nvarchar(100),
    fAmount decimal(18,2)
);

create table tPay_SwipeCard (
    iTransId int not null primary key,
    iEmpId int,
    dFromDate int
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
