using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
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
    }
}
