using System;
using System.Net.Http;
using System.Web.Http;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class LeaveGroupLoadController : BaseController
    {
        [HttpPost]
        public ResponseDS Set()
        {
            string sResult = string.Empty;
            ResponseDS objRes = new ResponseDS();

            try
            {
                DynamicScreenModel objdyn = new DynamicScreenModel();
                objRes = objdyn.GetLeaveGroup(Request.Content.ReadAsStringAsync().Result);
                objRes.records = objRes.records;

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return objRes;
        }
    }
}
