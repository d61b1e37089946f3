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
