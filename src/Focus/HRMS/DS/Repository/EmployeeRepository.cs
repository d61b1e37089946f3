using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// IEmployeeRepository on the employee master (mPay_Employee) and the ERP users (mSec_Users).
    /// </summary>
    public class EmployeeRepository : IEmployeeRepository
    {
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
    }
}
