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

-- Time cards: imported swipes saved as swipe cards, and what they are checked against.

-- The employees' revisions: pay group and last working day (int dates).
create table muPay_Employee (
    iMasterId int not null,
    iRevisionId int not null,
    iPayGroup int,
    dLastWorkingDate int,
    primary key (iMasterId, iRevisionId)
);

-- The pay groups' revisions: pay frequency and pay-tag set in force from dDateofRevision on.
create table cPay_PayGroup_Details (
    iPayGroupId int not null,
    dDateofRevision int not null,
    iPayFrequencyId int,
    iPayTagId int,
    primary key (iPayGroupId, dDateofRevision)
);

-- The periods of the pay frequencies.
create table cuPay_PayFrequencyPeriod_Details (
    iPayFrequencyPeriodId int not null primary key,
    iPayFrequencyId int,
    dFromDate int,
    dToDate int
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
    dDateIn int
);

create table tPay_LeaveApplication (
    iTransId int identity(1,1) primary key,
    iEmpId int,
    dFromDate int,
    dToDate int,
    fDuration decimal(10,2),
    iHalfDay int
);

-- The next document number of each document-number field.
create table cPay_DocumentNumber (
    iTypeId int not null,
    iFieldId int not null,
    iNextNo int not null,
    primary key (iTypeId, iFieldId)
);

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
    iSwipeCodeId int
);

-- The tags of each swipe, in order.
create table tPay_SwipeCard_Tags (
    iBodyId int not null,
    iPosition int not null,
    sValue nvarchar(100),
    primary key (iBodyId, iPosition)
);
