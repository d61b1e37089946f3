/*
 * Exposes a GET endpoint that returns attendance statuses as an integer-to-text map. It takes no
 * parameters, and the map is whatever DynamicScreenModel.GetAttendanceStatus builds, returned
 * without filtering.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class AttendanceStatusController : BaseController
    {
        [HttpGet]
        public Dictionary<int, string> Get()
        {
            var retList = new Dictionary<int, string>();
            var model = new DynamicScreenModel();
            retList = model.GetAttendanceStatus();
            return retList;
        }
    }
}
