using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class EmployeeService : IEmployeeService
    {
        public IEnumerable<EmployeeDS> LoadEmployee(string sName, int iMasterId, ref string sError)
        {
            try
            {
                return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                    "select iMasterId, sName, sCode from mPay_Employee where lower(sName) like @p0 and (@p1 = 0 or iMasterId = @p1) order by sName",
                    ("%" + sName + "%").ToLowerInvariant(), iMasterId)
                    .Select(r => new EmployeeDS
                    {
                        iMasterId = Helper.GetIntValue(r["iMasterId"]),
                        sName = Helper.GetStringValue(r["sName"]),
                        sCode = Helper.GetStringValue(r["sCode"]),
                        iCompanyId = Helper.GetCompanyId(Helper.LoginCompanyCode)
                    }).ToList();
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
                return new List<EmployeeDS>();
            }
        }
    }
}
