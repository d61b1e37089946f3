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

-- Field customisation: the custom fields of the modules' screens, the layouts they are placed on, and the
-- extra fields of the masters.

-- The modules; bFormCustomizable 1 for those whose forms take custom fields.
create table cPay_Modules (
    iModuleId int not null primary key,
    sModuleName nvarchar(200),
    bFormCustomizable bit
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
    iFieldId int not null primary key,
    iTypeId int,
    bTableType bit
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
    sCaption nvarchar(200)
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
    sTableName nvarchar(100)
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
    bAlternate bit
);
