/*
 * Reads and writes employee data for a company through CommonMethodsRepository.Query. This covers
 * report-column metadata, role and user lookups, last working date, revisions with their component
 * amounts, tPay_EmpTranPromoIncrement records, timesheet top-ups and poll options. Weekly offs and
 * holidays are delegated to SwipeCardModel. A revision is a muPay_Employee row keyed by employee
 * and revision id, and the highest id is the current one, which SaveRevision builds on. Most
 * methods query the session's company directly; only the methods after the constructors go through
 * the private Query and so honour a company code given at construction.
 */
using Focus.Common.DataStructs;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Focus.HRMS.Repository
{
    /// <summary>
    /// The employees of the logged-in session's company.
    /// </summary>
    public class EmployeeRepository : IEmployeeRepository
    {
        public List<IdNamePair> LoadEmployeeInformationColumns(int iLanguageId, bool bIncludeHidden)
        {
            List<IdNamePair> columns = new List<IdNamePair>();
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"select c.iDataTypeId, isnull(l.sCaption, c.sFieldName) sCaption, c.sFieldName
                from cPay_EmployeeInfoColumns c
                left join cPay_EmployeeInfoColumnsLanguage l on l.iColumnId = c.iColumnId and l.iLanguageId = @p0
                where @p1 = 1 or isnull(c.bHidden, 0) = 0
                order by c.iColumnId", iLanguageId, Helper.GetBoolToInt(bIncludeHidden));
            rows.ForEach(p => columns.Add(new IdNamePair(Helper.GetIntValue(p["iDataTypeId"]), Helper.GetStringValue(p["sCaption"]), Helper.GetStringValue(p["sFieldName"]))));
            return columns;
        }

        /// <summary>
        /// Every column of the employee-information report, hidden ones too, in column order: ExtraInfo the source
        /// its filter draws values from, Name the id of the master type it links to.
        /// </summary>
        public List<IdNamePair> EmployeeInformationFilterCols()
        {
            List<IdNamePair> columns = new List<IdNamePair>();
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select iColumnId, sFilterSource, iMasterTypeId from cPay_EmployeeInfoColumns order by iColumnId");
            rows.ForEach(p => columns.Add(new IdNamePair
            {
                ID = Helper.GetIntValue(p["iColumnId"]),
                Name = Helper.GetStringValue(p["iMasterTypeId"]),
                ExtraInfo = Helper.GetStringValue(p["sFilterSource"])
            }));
            return columns;
        }

        /// <summary>
        /// Returns the employee's iRoleId, or 0 when no employee has that master id.
        /// </summary>
        public int GetEmployeeRole(int iEmpId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select iRoleId from mPay_Employee where iMasterId = @p0", iEmpId);
            return rows.Count > 0 ? Helper.GetIntValue(rows[0]["iRoleId"]) : 0;
        }

        /// <summary>
        /// Returns the lowest user id holding the role, so the choice is stable when several users
        /// share it, or iDefaultUserId when none does.
        /// </summary>
        public int GetUserIdFromRoleId(int iRoleId, int iDefaultUserId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select iUserId from mSec_Users where iRoleId = @p0 order by iUserId", iRoleId);
            return rows.Count > 0 ? Helper.GetIntValue(rows[0]["iUserId"]) : iDefaultUserId;
        }

        /// <summary>
        /// Reads dLastWorkingDate from the highest revision only, and returns 0 when the employee
        /// has no revision.
        /// </summary>
        public long LastWorkingDate(int iEmpId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select top 1 dLastWorkingDate from muPay_Employee where iMasterId = @p0 order by iRevisionId desc", iEmpId);
            return rows.Count == 0 ? 0 : Helper.GetIntValue(rows[0]["dLastWorkingDate"]);
        }

        /// <summary>
        /// The weekly offs of the time cards' calendar (SwipeCardModel.WeeklyOffList).
        /// </summary>
        public List<long> getWeeklyOffs(int iEmpId, long dFromDate, long dToDate, int iPayrollCalculationDetailsId, int iPayGroupId, int iLeaveTypeId, string sCompanyCode = null)
        {
            return new Focus.HRMS.UI.Models.SwipeCardModel().WeeklyOffList(iEmpId, dFromDate, dToDate, 0, iPayGroupId, iLeaveTypeId, sCompanyCode);
        }

        /// <summary>
        /// The public holidays of the time cards' calendar (SwipeCardModel.PublicHolidaysList).
        /// </summary>
        public List<long> getPublicHolidays(int iEmpId, long dFromDate, long dToDate, int iPayrollCalculationDetailsId, int iPayGroupId, int iLeaveTypeId, string sCompanyCode = null)
        {
            return new Focus.HRMS.UI.Models.SwipeCardModel().PublicHolidaysList(iEmpId, dFromDate, dToDate, 0, iPayGroupId, iLeaveTypeId, sCompanyCode);
        }

        /// <summary>
        /// Takes the revision with the highest iRevisionId, or returns null when the employee has
        /// none. A second query fills Components for that revision as component id to amount, a
        /// null amount reading as 0. Each component id may appear once per revision, as
        /// ToDictionary throws on a repeated key.
        /// </summary>
        public EmployeeRevisionDS GetLatestRevision(int iEmployeeId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select * from muPay_Employee where iMasterId = @p0 and iRevisionId = (select max(iRevisionId) from muPay_Employee where iMasterId = @p0)",
                iEmployeeId);
            if (rows.Count == 0)
                return null;
            EmployeeRevisionDS revision = new EmployeeRevisionDS
            {
                iMasterId = iEmployeeId,
                iRevisionId = Helper.GetIntValue(rows[0]["iRevisionId"]),
                iRevisionDate = Helper.GetIntValue(rows[0]["iRevisionDate"]),
                iBranchId = Helper.GetIntValue(rows[0]["iBranchId"]),
                iDepartmentId = Helper.GetIntValue(rows[0]["iDepartmentId"]),
                iDesignationId = Helper.GetIntValue(rows[0]["iDesignationId"]),
                iGradeId = Helper.GetIntValue(rows[0]["iGradeId"]),
            };
            revision.Components = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    "select iComponentId, fAmount from mPay_EmployeeRevisionComponents where iMasterId = @p0 and iRevisionId = @p1", iEmployeeId, revision.iRevisionId)
                .ToDictionary(p => Helper.GetIntValue(p["iComponentId"]), p => Convert.ToDecimal(p["fAmount"] ?? 0m, CultureInfo.InvariantCulture));
            return revision;
        }

        /// <summary>
        /// Writes the new revision as one muPay_Employee row. With earlier revisions, the first
        /// insert takes the given ids and date and copies iReportingTo, iPayGroup,
        /// dLastWorkingDate, dDateofJoining and iPayBatchId from the current highest revision; the
        /// second then finds rows and adds nothing. With none, the first selects nothing and the
        /// second writes only the given columns, leaving the copied ones unset.
        /// </summary>
        public void SaveRevision(EmployeeRevisionDS revision)
        {
            CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"insert into muPay_Employee (iMasterId, iRevisionId, iRevisionDate, iBranchId, iDepartmentId, iDesignationId, iGradeId,
                    iReportingTo, iPayGroup, dLastWorkingDate, dDateofJoining, iPayBatchId)
                select @p0, @p1, @p2, @p3, @p4, @p5, @p6, iReportingTo, iPayGroup, dLastWorkingDate, dDateofJoining, iPayBatchId from muPay_Employee
                where iMasterId = @p0 and iRevisionId = (select max(iRevisionId) from muPay_Employee where iMasterId = @p0);
                insert into muPay_Employee (iMasterId, iRevisionId, iRevisionDate, iBranchId, iDepartmentId, iDesignationId, iGradeId)
                select @p0, @p1, @p2, @p3, @p4, @p5, @p6 where not exists (select 1 from muPay_Employee where iMasterId = @p0)",
                revision.iMasterId, revision.iRevisionId, revision.iRevisionDate, revision.iBranchId, revision.iDepartmentId, revision.iDesignationId, revision.iGradeId);
            // Each component amount becomes its own row under the same master and revision id; an
            // empty Components writes none.
            foreach (KeyValuePair<int, decimal> component in revision.Components)
                CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    "insert into mPay_EmployeeRevisionComponents (iMasterId, iRevisionId, iComponentId, fAmount) values (@p0, @p1, @p2, @p3)",
                    revision.iMasterId, revision.iRevisionId, component.Key, component.Value);
        }

        /// <summary>
        /// Inserts one row and returns its new identity, read by scope_identity in the same batch.
        /// dCreatedDate is the database server's time, not the caller's.
        /// </summary>
        public int SaveTranPromoIncrement(EmployeeTranPromoIncreamentDS change, int iRevisionId, int iCreatedBy)
        {
            return Helper.GetIntValue(CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"insert into tPay_EmpTranPromoIncrement (iEmployeeId, iType, dEffectiveDate, iRevisionId, sRemarks, iCreatedBy, dCreatedDate)
                values (@p0, @p1, @p2, @p3, @p4, @p5, getdate()); select scope_identity() as iTransId",
                change.iEmployeeId, change.iType, change.dEffectiveDate, iRevisionId, change.sRemarks, iCreatedBy)[0]["iTransId"]);
        }

        /// <summary>
        /// Returns the input ids absent from cPay_Components, in input order and with repeats kept.
        /// For example, input 5, 99, 99 with only 5 known gives 99, 99. An empty input still runs
        /// the query and returns an empty list.
        /// </summary>
        public List<int> GetUnknownComponents(IEnumerable<int> componentIds)
        {
            HashSet<int> known = new HashSet<int>(CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iComponentId from cPay_Components")
                .Select(p => Helper.GetIntValue(p["iComponentId"])));
            return componentIds.Where(p => !known.Contains(p)).ToList();
        }

        /// <summary>
        /// Null means each call resolves the login company code afresh, inside Query.
        /// </summary>
        private readonly string sCompanyCode;

        public EmployeeRepository() : this(null)
        {
        }

        /// <summary>
        /// The employees of the company with the given code (null: the logged-in company) for the methods below.
        /// </summary>
        public EmployeeRepository(string sCompanyCode)
        {
            this.sCompanyCode = sCompanyCode;
        }

        /// <summary>
        /// Used only by the methods below, so only they honour the company code given at
        /// construction.
        /// </summary>
        private List<RowValue> Query(string sQuery, params object[] values)
        {
            return CommonMethodsRepository.Query(sCompanyCode ?? Helper.LoginCompanyCode, sQuery, values);
        }

        /// <summary>
        /// Reads every top-up in the inclusive date range for the whole company, then keeps rows
        /// whose employee is in lstEmpIds and groups them per employee, each list in date order.
        /// Employees with no top-ups get no key, so an indexer lookup for them throws
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<int, List<TimeSheetDS>> GetLstTopUpList(List<int> lstEmpIds, long dFromDate, long dToDate)
        {
            return Query("select iEmpId, dDate, iComponentId, fValue from tPay_TimeSheetTopUp where dDate between @p0 and @p1 order by dDate", dFromDate, dToDate)
                .Select(r => new TimeSheetDS
                {
                    iEmpId = Helper.GetIntValue(r["iEmpId"]),
                    dDate = Helper.GetIntValue(r["dDate"]),
                    iComponentId = Helper.GetIntValue(r["iComponentId"]),
                    fValue = Helper.GetDecimalValue(r["fValue"])
                })
                .Where(t => lstEmpIds.Contains(t.iEmpId)).GroupBy(t => t.iEmpId).ToDictionary(g => g.Key, g => g.ToList());
        }

        /// <summary>
        /// The employee's header fields as pairs: iMasterId, sCode, sName and the pay group (iPayGroup) of the latest
        /// revision; none when there is no such employee.
        /// </summary>
        public List<KeyValuePair> EmployeeInformation(int iMasterId)
        {
            // Each row read adds pairs in the fixed order iMasterId, sCode, sName, iPayGroup,
            // where iPayGroup comes from the highest revision.
            List<KeyValuePair> fields = new List<KeyValuePair>();
            foreach (RowValue row in Query(@"select e.iMasterId, e.sCode, e.sName,
                    (select top 1 r.iPayGroup from muPay_Employee r where r.iMasterId = e.iMasterId order by r.iRevisionId desc) iPayGroup
                    from mPay_Employee e where e.iMasterId = @p0", iMasterId))
                foreach (string sKey in new[] { "iMasterId", "sCode", "sName", "iPayGroup" })
                    fields.Add(new KeyValuePair { Key = sKey, Value = Helper.GetStringValue(row[sKey]) });
            return fields;
        }

        /// <summary>
        /// The options of the message-board polls shown to the employee (items for the employee or for all).
        /// </summary>
        public List<PollOptionsDS> GetPollOptionsItems(int iEmpId)
        {
            // A message with iEmpId 0 is for everyone. Options come grouped by message, then
            // ordered by option id.
            return Query(@"select o.iOptionId, o.iMessageId, o.sOption from tPay_MessageBoardPollOptions o
                           inner join tPay_MessageBoard m on m.iMessageId = o.iMessageId where m.iEmpId in (0, @p0) order by o.iMessageId, o.iOptionId", iEmpId)
                .Select(r => new PollOptionsDS
                {
                    iOptionId = Helper.GetIntValue(r["iOptionId"]),
                    iMessageId = Helper.GetIntValue(r["iMessageId"]),
                    sOption = Helper.GetStringValue(r["sOption"])
                }).ToList();
        }
    }
}
