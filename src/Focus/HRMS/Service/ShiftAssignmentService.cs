/*
 * Reads and writes shift assignments, both daily shift rows and weekly plans. Save inserts the
 * header first and uses its identity as the parent id for every body row. It then raises the
 * document-number counter. The two load methods share one employee filter for pay group and name,
 * which expects the pay group at @p2, the lowercased LIKE pattern at @p3 and the employee table
 * aliased as e.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class ShiftAssignmentService : IShiftAssignmentService
    {
        /// <summary>
        /// The document-number setting of the shift assignments (cPay_DocumentNumber).
        /// </summary>
        public const int DocumentNoTypeId = 2006, DocumentNoFieldId = 78643;

        /// <summary>
        /// A pay group of 0 matches every employee. Otherwise the employee's latest revision, the
        /// highest iRevisionId, must carry that pay group. The name is matched case-insensitively
        /// by lowering both sides.
        /// </summary>
        private const string EmployeeFilter = @"(@p2 = 0 or (select top 1 r.iPayGroup from muPay_Employee r where r.iMasterId = e.iMasterId order by r.iRevisionId desc) = @p2)
            and lower(e.sName) like @p3";

        /// <summary>
        /// The window starts SRC_BackupDays days before dFromDate; zero or a negative count leaves
        /// it at dFromDate. Keys are dd-MM-yyyy strings. When one date has several rows, the row
        /// with the highest iBodyId wins, because later rows overwrite earlier ones.
        /// </summary>
        public Dictionary<string, int> GetShiftIdListForExternalApplication(int iEmpId, long dFromDate, long dToDate, int SRC_BackupDays)
        {
            long dFrom = dFromDate;
            for (int i = 0; i < SRC_BackupDays; i++)
                dFrom = FPayDate.GetPreviousDay(dFrom);
            Dictionary<string, int> shifts = new Dictionary<string, int>();
            foreach (RowValue row in CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select dDateIn, iShiftId from tPay_ShiftDailyAssignment_Details where iEmpId = @p0 and dDateIn between @p1 and @p2 order by iBodyId", iEmpId, dFrom, dToDate))
                shifts[FPayDate.IntToDate(Helper.GetIntValue(row["dDateIn"]), true).Value.ToString("dd-MM-yyyy", CultureInfo.InvariantCulture)] = Helper.GetIntValue(row["iShiftId"]);
            return shifts;
        }

        public IResponseMessage Save(ShiftAssignmentRequestMessage request)
        {
            ShiftAssignmentDS document = request.shiftassignmentDS;
            string sCompanyCode = Helper.LoginCompanyCode;
            // The identity returned by scope_identity becomes the parent id for every daily and
            // weekly row inserted below.
            int iTransId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                "insert into tPay_ShiftAssignment (sDocNo, iType, dFromDate, dToDate) values (@p0, @p1, @p2, @p3); select scope_identity() as iTransId",
                document.sDocNo, document.iType, document.dFromDate, document.dToDate)[0]["iTransId"]);
            // A null list is treated as empty. Each row gets its parent id and its newly generated
            // iBodyId written back in place.
            foreach (ShiftDailyAssignment_DetailsDS row in document.shiftdailyassignmentdetailsDSList ?? new List<ShiftDailyAssignment_DetailsDS>())
            {
                row.iShiftAssignmentId = iTransId;
                row.iBodyId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                    @"insert into tPay_ShiftDailyAssignment_Details (iShiftAssignmentId, iEmpId, iShiftId, dDateIn, dDateOut) values (@p0, @p1, @p2, @p3, @p4);
                      select scope_identity() as iBodyId", iTransId, row.iEmpId, row.iShiftId, row.dDateIn, row.dDateOut)[0]["iBodyId"]);
            }
            // Weekly plans are stored in the same way, with one shift id per weekday column.
            foreach (ShiftWeeklyAssignment_DetailsDS plan in document.shiftweeklyassignmentdetailsDSList ?? new List<ShiftWeeklyAssignment_DetailsDS>())
            {
                plan.iShiftAssignmentId = iTransId;
                plan.iBodyId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                    @"insert into tPay_ShiftWeeklyAssignment_Details (iShiftAssignmentId, iEmpId, iWeekDay1, iWeekDay2, iWeekDay3, iWeekDay4, iWeekDay5, iWeekDay6, iWeekDay7)
                      values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8); select scope_identity() as iBodyId",
                    iTransId, plan.iEmpId, plan.iWeekDay1, plan.iWeekDay2, plan.iWeekDay3, plan.iWeekDay4, plan.iWeekDay5, plan.iWeekDay6, plan.iWeekDay7)[0]["iBodyId"]);
            }
            // The counter only moves forward: iNextNo becomes the number plus one only when it is
            // not already past it. For example, with sDocNo "15", a counter of 12 becomes 16,
            // while a counter of 20 stays 20. The insert creates the counter row only when none
            // exists for this type and field.
            CommonMethodsRepository.Query(sCompanyCode,
                @"update cPay_DocumentNumber set iNextNo = @p2 + 1 where iTypeId = @p0 and iFieldId = @p1 and iNextNo <= @p2;
                  insert into cPay_DocumentNumber (iTypeId, iFieldId, iNextNo) select @p0, @p1, @p2 + 1
                  where not exists (select 1 from cPay_DocumentNumber where iTypeId = @p0 and iFieldId = @p1)",
                DocumentNoTypeId, DocumentNoFieldId, Helper.GetIntValue(document.sDocNo));
            return new ResponseMessage { Acknowledge = AcknowledgeType.Success };
        }

        /// <summary>
        /// A null company code falls back to the login company. A shift id that parses to 0 returns
        /// all shifts. A null sEmpName yields the pattern "%%", which matches any name.
        /// </summary>
        public List<ShiftAssignment_DetailsDS> LoadAllEmployees(long dFromDate, long dToDate, int iPayGroupId, string sCompanyCode, string sEmpName, string sShiftId)
        {
            return CommonMethodsRepository.Query(sCompanyCode ?? Helper.LoginCompanyCode,
                @"select d.iEmpId, e.sName, e.sCode, d.iShiftId, d.dDateIn from tPay_ShiftDailyAssignment_Details d inner join mPay_Employee e on e.iMasterId = d.iEmpId
                  where d.dDateIn between @p0 and @p1 and " + EmployeeFilter + @" and (@p4 = 0 or d.iShiftId = @p4) order by e.sName, d.dDateIn",
                dFromDate, dToDate, iPayGroupId, ("%" + sEmpName + "%").ToLowerInvariant(), Helper.GetIntValue(sShiftId))
                .Select(r => new ShiftAssignment_DetailsDS
                {
                    iEmpId = Helper.GetIntValue(r["iEmpId"]),
                    sEmpName = Helper.GetStringValue(r["sName"]),
                    sEmpCode = Helper.GetStringValue(r["sCode"]),
                    iShiftId = Helper.GetIntValue(r["iShiftId"]),
                    dDateIn = Helper.GetIntValue(r["dDateIn"])
                }).ToList();
        }

        /// <summary>
        /// Returns plans whose parent assignment's date range overlaps the requested range, ordered
        /// by employee name and then body id.
        /// </summary>
        public List<ShiftWeeklyAssignment_DetailsDS> LoadAllEmployeesWeekly(long dFromDate, long dToDate, int iPayGroupId, string sCompanyCode, string sEmpName)
        {
            return CommonMethodsRepository.Query(sCompanyCode ?? Helper.LoginCompanyCode,
                @"select w.* from tPay_ShiftWeeklyAssignment_Details w inner join tPay_ShiftAssignment a on a.iTransId = w.iShiftAssignmentId
                  inner join mPay_Employee e on e.iMasterId = w.iEmpId
                  where a.dFromDate <= @p1 and a.dToDate >= @p0 and " + EmployeeFilter + " order by e.sName, w.iBodyId",
                dFromDate, dToDate, iPayGroupId, ("%" + sEmpName + "%").ToLowerInvariant())
                .Select(r => new ShiftWeeklyAssignment_DetailsDS
                {
                    iBodyId = Helper.GetIntValue(r["iBodyId"]),
                    iShiftAssignmentId = Helper.GetIntValue(r["iShiftAssignmentId"]),
                    iEmpId = Helper.GetIntValue(r["iEmpId"]),
                    iWeekDay1 = Helper.GetIntValue(r["iWeekDay1"]),
                    iWeekDay2 = Helper.GetIntValue(r["iWeekDay2"]),
                    iWeekDay3 = Helper.GetIntValue(r["iWeekDay3"]),
                    iWeekDay4 = Helper.GetIntValue(r["iWeekDay4"]),
                    iWeekDay5 = Helper.GetIntValue(r["iWeekDay5"]),
                    iWeekDay6 = Helper.GetIntValue(r["iWeekDay6"]),
                    iWeekDay7 = Helper.GetIntValue(r["iWeekDay7"])
                }).ToList();
        }
    }
}
