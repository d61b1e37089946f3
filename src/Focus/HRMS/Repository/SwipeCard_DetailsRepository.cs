/*
 * Reads the attendance statuses of the login company as a map from the status id, as text, to the
 * status name.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    public class SwipeCard_DetailsRepository : ISwipeCard_DetailsRepository
    {
        public Dictionary<string, string> GetAttendanceStatusTypes()
        {
            // ToDictionary throws if two rows share an iStatusId.
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select iStatusId, sName from cPay_AttendanceStatus order by iStatusId")
                .ToDictionary(r => Helper.GetStringValue(r["iStatusId"]), r => Helper.GetStringValue(r["sName"]));
        }
    }
}
