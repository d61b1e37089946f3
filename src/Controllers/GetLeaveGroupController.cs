/*
 * Returns the leave groups that apply to an employee, leave type and start date, as a map from
 * group id to component name.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using HrmsApi.Models;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace HrmsApi.Controllers
{
    public class GetLeaveGroupController : BaseController
    {
        [HttpPost]
        public Dictionary<string, string> GetLeaveGroup(Leaves leaveType)
        {
            ILeave_DetailsRepository DL = Factory.GetObject<ILeave_DetailsRepository>("Leave_DetailsRepository");
            List<LeaveGroup_DetailsDs> leaveGroupDs = new List<LeaveGroup_DetailsDs>();
            Dictionary<string, string> result = new Dictionary<string, string>();
            // The string fields are converted with Convert, so a null field becomes 0. FromDate is
            // passed as a 64-bit number.
            leaveGroupDs=DL.FindBy_LeaveGrouping(null, Convert.ToInt32(leaveType.EmpId), Convert.ToInt32(leaveType.LeaveType), Convert.ToInt64(leaveType.FromDate));
            foreach (LeaveGroup_DetailsDs leave in leaveGroupDs)
            {
                // Dictionary.Add throws if two rows share an iGroupId.
                result.Add(leave.iGroupId.ToString(), leave.sComponentName);
            }
            return result;
        }
        
    }
}
