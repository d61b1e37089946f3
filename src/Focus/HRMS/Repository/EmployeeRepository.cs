using Focus.Common.DataStructs;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS;
using System.Collections.Generic;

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

        public int GetEmployeeRole(int iEmpId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select iRoleId from mPay_Employee where iMasterId = @p0", iEmpId);
            return rows.Count > 0 ? Helper.GetIntValue(rows[0]["iRoleId"]) : 0;
        }

        public int GetUserIdFromRoleId(int iRoleId, int iDefaultUserId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select iUserId from mSec_Users where iRoleId = @p0 order by iUserId", iRoleId);
            return rows.Count > 0 ? Helper.GetIntValue(rows[0]["iUserId"]) : iDefaultUserId;
        }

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
    }
}
