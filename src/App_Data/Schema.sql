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
