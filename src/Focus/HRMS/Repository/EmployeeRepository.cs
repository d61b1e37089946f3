using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;

namespace Focus.HRMS.Repository
{
    public class EmployeeRepository : IEmployeeRepository
    {
        public long LastWorkingDate(int iEmpId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select top 1 dLastWorkingDate from muPay_Employee where iMasterId = @p0 order by iRevisionId desc", iEmpId);
            return rows.Count == 0 ? 0 : Helper.GetIntValue(rows[0]["dLastWorkingDate"]);
        }
    }
}
