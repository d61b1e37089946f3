using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The employees of the session's company.
    /// </summary>
    public class EmployeeService
    {
        /// <summary>
        /// The employees whose name holds sName (any when empty) and, when iMasterId is not 0, whose id it is; on
        /// failure none, and sError holds the message.
        /// </summary>
        public IEnumerable<EmployeeDS> LoadEmployee(string sName, int iMasterId, ref string sError)
        {
            try
            {
                int iCompanyId = Helper.GetCompanyID;
                return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                        "select iMasterId, sName, sCode from mPay_Employee where (@p0 = 0 or iMasterId = @p0) and isnull(sName, '') like @p1 order by sName",
                        iMasterId, "%" + (sName ?? string.Empty) + "%")
                    .Select(p => new EmployeeDS
                    {
                        iMasterId = Helper.GetIntValue(p["iMasterId"]),
                        sName = Helper.GetStringValue(p["sName"]),
                        sCode = Helper.GetStringValue(p["sCode"]),
                        iCompanyId = iCompanyId,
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
