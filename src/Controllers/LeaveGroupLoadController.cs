/*
 * Passes the raw POST body to DynamicScreenModel.GetLeaveGroup and returns that model's response
 * unchanged.
 */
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
            ResponseDS objRes = new ResponseDS();

            try
            {
                DynamicScreenModel objdyn = new DynamicScreenModel();
                objRes = objdyn.GetLeaveGroup(Request.Content.ReadAsStringAsync().Result);

            }
            catch (Exception ex)
            {
                // Failures are only logged; the caller receives a fresh ResponseDS with no error
                // entry added.
                Logger.Error(ex);
            }

            return objRes;
        }
    }
}
