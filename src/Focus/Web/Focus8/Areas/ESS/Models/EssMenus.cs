using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;

namespace Focus.Web.Focus8.Areas.ESS.Models
{
    /// <summary>
    /// The self-service login of employees, with the credentials kept in the employee master (mPay_Employee) of the
    /// company with the code CompanyCode.
    /// </summary>
    public class EssMenus
    {
        /// <summary>
        /// iEmployeeStatus of the employees who are active.
        /// </summary>
        private const int ActiveStatus = 61;

        public string CompanyCode { get; set; }

        private List<RowValue> Query(string sQuery, params object[] values)
        {
            return CommonMethodsRepository.Query(CompanyCode, sQuery, values);
        }

        /// <summary>
        /// An empty string when an employee has this login name, else the error.
        /// </summary>
        public string IsUserNameExists(string sLoginName, bool bIsApi)
        {
            return Query("select iMasterId from mPay_Employee where sLoginName = @p0", sLoginName).Count > 0
                ? string.Empty : "The user name does not exist.";
        }

        /// <summary>
        /// An empty string when the password is the one of the employee with this login name, else the error.
        /// </summary>
        public string IsPasswordCorrect(string sLoginName, string sPassword, bool bIsApi)
        {
            return Query("select iMasterId from mPay_Employee where sLoginName = @p0 and sPassword = @p1", sLoginName, sPassword).Count > 0
                ? string.Empty : "The password is not correct.";
        }

        /// <summary>
        /// For an active employee with these credentials: the company id, the employee's id and the employee's role;
        /// else an empty list.
        /// </summary>
        public List<int> IsAuthorized(string sLoginName, string sPassword, bool bIsFocusUser, string sCompanyCode, bool bIsApi)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(sCompanyCode,
                "select iMasterId, iRoleId from mPay_Employee where sLoginName = @p0 and sPassword = @p1 and iEmployeeStatus = @p2",
                sLoginName, sPassword, ActiveStatus);
            if (rows.Count == 0)
                return new List<int>();
            return new List<int> { VideoCaptureDS.GetCompanyId(sCompanyCode), Helper.GetIntValue(rows[0]["iMasterId"]), Helper.GetIntValue(rows[0]["iRoleId"]) };
        }

        /// <summary>
        /// Records when the employee first logged in to self-service.
        /// </summary>
        public void EssUserFirstLogin(string sLoginName, string sPassword)
        {
            Query("update mPay_Employee set dFirstLogin = getdate() where sLoginName = @p0 and sPassword = @p1 and dFirstLogin is null",
                sLoginName, sPassword);
        }

        /// <summary>
        /// Whether the self-service login of the employee is locked.
        /// </summary>
        public bool IsLockUserCredencial(string sLoginName, string sPassword)
        {
            List<RowValue> rows = Query("select bLocked from mPay_Employee where sLoginName = @p0 and sPassword = @p1", sLoginName, sPassword);
            return rows.Count > 0 && Helper.GetIntValue(rows[0]["bLocked"]) == 1;
        }

        /// <summary>
        /// The id of the ERP user linked to the employee, 0 when there is none.
        /// </summary>
        public int IsFocusUser(int iEmpId)
        {
            List<RowValue> rows = Query("select iUserId from mPay_Employee where iMasterId = @p0", iEmpId);
            return rows.Count > 0 ? Helper.GetIntValue(rows[0]["iUserId"]) : 0;
        }
    }
}
