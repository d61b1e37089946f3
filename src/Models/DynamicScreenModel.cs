using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using ReportRenderer;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace HrmsApi.Models
{
    public class DynamicScreenModel
    {
        /// <summary>
        /// The attendance statuses of the login's company (cPay_AttendanceStatus), id to name.
        /// </summary>
        public Dictionary<int, string> GetAttendanceStatus()
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select iStatusId, sName from cPay_AttendanceStatus order by iStatusId")
                .ToDictionary(p => Helper.GetIntValue(p["iStatusId"]), p => Helper.GetStringValue(p["sName"]));
        }

        /// <summary>
        /// The static screens read here: their table, key column and the columns read when none are asked for.
        /// </summary>
        private static readonly Dictionary<int, string[]> staticScreens = new Dictionary<int, string[]>
        {
            { (int)PayScreens.Employee, new[] { "vmPay_Employee", "iMasterId", "iMasterId, sName, sCode, iEmployeeStatus" } },
            { (int)PayScreens.AttendancePosting, new[] { "tPay_EmployeeMapPosition", "iPositionId", "*" } },
        };

        private const int YTDStatementReportId = 33;

        /// <summary>
        /// The record of a static screen (one row), or all its records (filtered by where, sorted by orderBy).
        /// </summary>
        public object GetStaticScreenData(int iModuleType, int iRecordId, string csvFields, string where, string orderBy)
        {
            string[] screen = staticScreens[iModuleType];
            if (iRecordId > 0)
                return Select(screen[0], csvFields, screen[2], where, orderBy, screen[1] + " = @p0", iRecordId).Select(r => new Dictionary<string, object>(r)).FirstOrDefault();
            return Select(screen[0], csvFields, screen[2], where, orderBy, null).Select(r => new Dictionary<string, object>(r)).ToList();
        }

        /// <summary>
        /// One record of a layout-driven screen: its header columns (csvFields, all when null) and, under each grid
        /// table's name, that table's rows (sorted by orderBy); null when no record matches.
        /// </summary>
        public object GetRecord(int iModuleType, int iRecordId, string csvFields, string where, string orderBy)
        {
            LayoutDS layout = GetLayout(iModuleType);
            RowValue header = Select(layout.headerPageViewFieldDS[0].sTableName, csvFields, "*", where, null, "iTransId = @p0", iRecordId).FirstOrDefault();
            if (header == null)
                return null;
            Dictionary<string, object> record = new Dictionary<string, object>(header);
            foreach (string sBodyTable in layout.bodyPageViewFieldDS.Select(f => f.sTableName).Distinct())
                record[sBodyTable] = Select(sBodyTable, null, "*", null, orderBy, "iTransId = @p0", iRecordId).Select(r => new Dictionary<string, object>(r)).ToList();
            return record;
        }

        /// <summary>
        /// The header rows of a layout-driven screen's records (csvFields, all when null), filtered by where and
        /// sorted by orderBy.
        /// </summary>
        public object GetAllRecords(int iModuleType, string csvFields, string where, string orderBy)
        {
            LayoutDS layout = GetLayout(iModuleType);
            return Select(layout.headerPageViewFieldDS[0].sTableName, csvFields, "*", where, orderBy, null).Select(r => new Dictionary<string, object>(r)).ToList();
        }

        /// <summary>
        /// The employee's pay sheet of the month of PayDate: each component's amount, only those of csvFields when given.
        /// </summary>
        public object GetPayrollData(int iEmpId, long PayDate, string csvFields)
        {
            HashSet<string> components = string.IsNullOrEmpty(csvFields) ? null
                : new HashSet<string>(csvFields.Split(',').Select(c => c.Trim()), StringComparer.OrdinalIgnoreCase);
            Dictionary<string, object> paysheet = new Dictionary<string, object>();
            foreach (RowValue row in PayrollRows(iEmpId, MonthStart(PayDate), MonthStart(PayDate) + 30))
                if (components == null || components.Contains(Helper.GetStringValue(row["sComponent"])))
                    paysheet[Helper.GetStringValue(row["sComponent"])] = row["fAmount"];
            return paysheet;
        }

        /// <summary>
        /// The payslip of the month of PayDate as a PDF; null when the employee has no payroll results that month.
        /// </summary>
        public byte[] GetPayslipByteArray(int iEmpId, long PayDate)
        {
            List<RowValue> rows = PayrollRows(iEmpId, MonthStart(PayDate), MonthStart(PayDate) + 30);
            if (rows.Count == 0)
                return null;
            return PdfReport.Render("Payslip for " + MonthName(PayDate), new[] { EmployeeHeading(iEmpId) }, new[] { "Component", "Amount" }, AmountRows(rows));
        }

        /// <summary>
        /// The months of the year of iDate (today when 0) with payroll results of the employee, the latest first.
        /// </summary>
        public List<ValueNamePair> GetPayslipDates(long iDate, int iEmpId)
        {
            int iYear = Year(iDate);
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select distinct iPayDate from tPay_PayrollResults where iEmpId = @p0 and iPayDate between @p1 and @p2 order by iPayDate desc",
                iEmpId, YearStart(iYear), YearStart(iYear + 1) - 1)
                .Select(r => Convert.ToInt64(r["iPayDate"]))
                .Select(d => new ValueNamePair { Name = MonthName(d), Value = d.ToString(CultureInfo.InvariantCulture) }).ToList();
        }

        /// <summary>
        /// The months of the year of iDate (today when 0) with time cards of the employee, the latest first; each
        /// month's value is its first day.
        /// </summary>
        public List<ValueNamePair> GetTimesheetDates(long iDate, int iEmpId)
        {
            int iYear = Year(iDate);
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select distinct dFromDate from tPay_SwipeCard where iEmpId = @p0 and dFromDate between @p1 and @p2",
                iEmpId, YearStart(iYear), YearStart(iYear + 1) - 1)
                .Select(r => MonthStart(Convert.ToInt64(r["dFromDate"]))).Distinct().OrderByDescending(d => d)
                .Select(d => new ValueNamePair { Name = MonthName(d), Value = d.ToString(CultureInfo.InvariantCulture) }).ToList();
        }

        /// <summary>
        /// The month of iDate (today when 0) alone.
        /// </summary>
        public List<ValueNamePair> GetCurruntMonthName(long iDate, int iEmpId)
        {
            long date = iDate > 0 ? iDate : FPayDate.GetCurrentDate();
            return new List<ValueNamePair> { new ValueNamePair { Name = MonthName(date), Value = date.ToString(CultureInfo.InvariantCulture) } };
        }

        /// <summary>
        /// A report of the employee as a PDF. Report 33 is the year-to-date statement: the totals of each component in
        /// iYear (the year of iDate when 0).
        /// </summary>
        public byte[] GetReportByteArray(int iEmpId, long iDate, int iReportId, string CompanyName, int iYear)
        {
            if (iReportId != YTDStatementReportId)
                throw new ArgumentException("Report " + iReportId + " is not known");
            int iStatementYear = iYear > 0 ? iYear : Year(iDate);
            List<RowValue> rows = PayrollRows(iEmpId, YearStart(iStatementYear), YearStart(iStatementYear + 1) - 1);
            List<string> headings = new List<string> { EmployeeHeading(iEmpId), "Year: " + iStatementYear };
            if (!string.IsNullOrEmpty(CompanyName))
                headings.Insert(0, CompanyName);
            return PdfReport.Render("Year-to-date statement", headings, new[] { "Component", "Amount" }, AmountRows(rows));
        }

        /// <summary>
        /// The values that follow from a form's header (a JSON object of field names and values): the defaults of the
        /// layout's header fields not given (ScreenId), and the employee's name, code and status (iEmpId).
        /// </summary>
        public ResponseDS GetInnerLoad(string sHeaderKeyValuePair)
        {
            Dictionary<string, object> header = Helper.JSONToObject<Dictionary<string, object>>(sHeaderKeyValuePair);
            Dictionary<string, object> values = new Dictionary<string, object>();
            int iScreenId = Helper.GetIntValue(Helper.GetDictionaryValue(header, "ScreenId"));
            LayoutDS layout = iScreenId > 0 ? Factory.GetObject<ILayoutService>("LayoutService").GetDefaultLayout(iScreenId) : null;
            if (layout != null)
                foreach (PageViewFieldDS field in layout.headerPageViewFieldDS.Where(f => !header.ContainsKey(f.sFieldName) && f.sDefaultValue.Length > 0))
                    values[field.sFieldName] = field.sDefaultValue;
            int iEmpId = Helper.GetIntValue(Helper.GetDictionaryValue(header, "iEmpId"));
            foreach (RowValue row in CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select sName as sEmpName, sCode as sEmpCode, iEmployeeStatus from vmPay_Employee where iMasterId = @p0", iEmpId))
                foreach (KeyValuePair<string, object> cell in row)
                    values[cell.Key] = cell.Value;
            return new ResponseDS { count = values.Count, DataSource = values, status = 1 };
        }

        /// <summary>
        /// The fields of the module, the header's first.
        /// </summary>
        public List<Transaction_Fields> GetFields(int iModuleId)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select iFieldId, sFieldName, iDataTypeId, sTableName, bTableType from vPay_Fields where iTypeId = @p0 order by bTableType, iFieldId", iModuleId)
                .Select(r => new Transaction_Fields
                {
                    iFieldId = Helper.GetIntValue(r["iFieldId"]),
                    sFieldName = Helper.GetStringValue(r["sFieldName"]),
                    iDataTypeId = Helper.GetIntValue(r["iDataTypeId"]),
                    sTableName = Helper.GetStringValue(r["sTableName"]),
                    bTableType = Helper.GetIntValue(r["bTableType"]),
                }).ToList();
        }

        public List<TransactionScreens> GetModuleTypes()
        {
            return Factory.GetObject<IApi_TransactionService>("Api_TransactionService").GetScreens();
        }

        private static LayoutDS GetLayout(int iModuleId)
        {
            LayoutDS layout = Factory.GetObject<ILayoutService>("LayoutService").GetDefaultLayout(iModuleId);
            if (layout == null || layout.headerPageViewFieldDS.Count == 0)
                throw new ArgumentException("Module " + iModuleId + " has no layout with header fields");
            return layout;
        }

        private static List<RowValue> Select(string sTable, string csvFields, string sDefaultFields, string where, string orderBy, string sKeyCondition,
            params object[] values)
        {
            List<string> conditions = new[] { sKeyCondition, where }.Where(c => !string.IsNullOrEmpty(c)).Select(c => "(" + c + ")").ToList();
            string sQuery = "select " + (string.IsNullOrEmpty(csvFields) ? sDefaultFields : csvFields) + " from " + sTable
                + (conditions.Count > 0 ? " where " + string.Join(" and ", conditions) : string.Empty)
                + (string.IsNullOrEmpty(orderBy) ? string.Empty : " order by " + orderBy);
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, sQuery, values);
        }

        private static List<RowValue> PayrollRows(int iEmpId, long iFromDate, long iToDate)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"select sComponent, sum(fAmount) as fAmount from tPay_PayrollResults where iEmpId = @p0 and iPayDate between @p1 and @p2
                  group by iComponentId, sComponent order by iComponentId", iEmpId, iFromDate, iToDate);
        }

        private static IEnumerable<IList<string>> AmountRows(List<RowValue> rows)
        {
            return rows.Select(r => (IList<string>)new[] { Helper.GetStringValue(r["sComponent"]), Convert.ToDecimal(r["fAmount"]).ToString("N2", CultureInfo.InvariantCulture) });
        }

        private static string EmployeeHeading(int iEmpId)
        {
            RowValue employee = CommonMethodsRepository.Query(Helper.GetCompanyCode, "select sName, sCode from vmPay_Employee where iMasterId = @p0", iEmpId).FirstOrDefault();
            return "Employee: " + (employee == null ? iEmpId.ToString() : Helper.GetStringValue(employee["sName"]) + " (" + Helper.GetStringValue(employee["sCode"]) + ")");
        }

        private static long MonthStart(long iDate)
        {
            return (iDate >> 8 << 8) | 1;
        }

        private static long YearStart(int iYear)
        {
            return ((long)iYear << 16) | (1 << 8) | 1;
        }

        private static int Year(long iDate)
        {
            return (int)((iDate > 0 ? iDate : FPayDate.GetCurrentDate()) >> 16);
        }

        private static string MonthName(long iDate)
        {
            return FPayDate.IntToDate(MonthStart(iDate)).Value.ToString("MMMM yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The leave groups, with their settings and the employee's balance, of the employee's leave component at the
        /// date; the JSON names them iEmpId, iLeaveType (0 or none: every component) and dDate (an int date).
        /// </summary>
        public ResponseDS GetLeaveGroup(string json)
        {
            Dictionary<string, object> parameters = Helper.JSONToObject<Dictionary<string, object>>(json);
            List<LeaveGroup_DetailsDs> groups = Factory.GetObject<ILeave_DetailsRepository>("Leave_DetailsRepository").FindBy_LeaveGrouping(null,
                Helper.GetIntValue(Helper.GetDictionaryValue(parameters, "iEmpId")), Helper.GetIntValue(Helper.GetDictionaryValue(parameters, "iLeaveType")),
                Helper.GetIntValue(Helper.GetDictionaryValue(parameters, "dDate")));
            return new ResponseDS { count = groups.Count, records = groups, status = 1 };
        }

        /// <summary>
        /// For each employee of csvEmp (ids, comma-separated) that exists: the values of his salary components in
        /// force on iDate (tPay_EmployeeSalary, the latest revision on or before it), fGross the sum of the earnings
        /// among them, and dicComponents the value of each component of csvComponents (ids; 0 when he has none).
        /// </summary>
        public List<EmpGrossAndOtherComponentsDs> GetEmpGrossAndOtherComponentValue(string csvEmp, string csvComponents, long iDate)
        {
            List<int> lstComponents = Helper.GetStringValue(csvComponents).Split(',').Select(c => Helper.GetIntValue(c.Trim())).Where(c => c > 0).Distinct().ToList();
            List<EmpGrossAndOtherComponentsDs> lstValues = new List<EmpGrossAndOtherComponentsDs>();
            foreach (int iEmpId in Helper.GetStringValue(csvEmp).Split(',').Select(e => Helper.GetIntValue(e.Trim())).Where(e => e > 0).Distinct())
            {
                List<RowValue> employee = CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select sCode from mPay_Employee where iMasterId = @p0", iEmpId);
                if (employee.Count == 0)
                    continue;
                List<RowValue> salary = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                    @"select s.iComponentId, s.fValue, c.iType from tPay_EmployeeSalary s left join cPay_Components c on c.iComponentId = s.iComponentId
                      where s.iEmpId = @p0 and s.dDateofRevision = (select max(x.dDateofRevision) from tPay_EmployeeSalary x
                          where x.iEmpId = s.iEmpId and x.iComponentId = s.iComponentId and x.dDateofRevision <= @p1)", iEmpId, iDate);
                lstValues.Add(new EmpGrossAndOtherComponentsDs
                {
                    iEmpId = iEmpId,
                    sEmpCode = Helper.GetStringValue(employee[0]["sCode"]),
                    fGross = salary.Where(r => Helper.GetIntValue(r["iType"]) == (int)ComponentType.Earning).Sum(r => Helper.GetDecimalValue(r["fValue"])),
                    dicComponents = lstComponents.ToDictionary(c => c, c => salary.Where(r => Helper.GetIntValue(r["iComponentId"]) == c).Sum(r => Helper.GetDecimalValue(r["fValue"])))
                });
            }
            return lstValues;
        }

        /// <summary>
        /// The periods of the pay frequency of the pay group's latest revision, in date order.
        /// </summary>
        public List<PayPeriodDS> PayFrequencyUsingPaygroup(int iPaygroup)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select iPayFrequencyPeriodId, sPeriodName, dFromDate, dToDate from cuPay_PayFrequencyPeriod_Details
                  where iPayFrequencyId = (select top 1 iPayFrequencyId from cPay_PayGroup_Details where iPayGroupId = @p0 order by dDateofRevision desc)
                  order by dFromDate", iPaygroup)
                .Select(r => new PayPeriodDS
                {
                    iPayFrequencyPeriodId = Helper.GetIntValue(r["iPayFrequencyPeriodId"]),
                    sPeriodName = Helper.GetStringValue(r["sPeriodName"]),
                    dFromDate = Helper.GetIntValue(r["dFromDate"]),
                    dToDate = Helper.GetIntValue(r["dToDate"])
                }).ToList();
        }
    }
}
