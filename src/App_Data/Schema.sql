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
