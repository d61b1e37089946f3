/*
 * Accepts a return-from-leave request posted as JSON and replies with the late days computed by
 * LeaveReturnModel.
 */
using Focus.HRMS.DS;
using Focus.HRMS.UI.Models;
using HrmsApi.Models;
using System;
using System.Web.Mvc;


namespace HrmsApi.Controllers
{
    public class LeaveReturnController : BaseController
    {
        [HttpPost]
        public ResponseDS Set()
        {
            ResponseDS apiDS = new ResponseDS();
            // The body is read and parsed before the try block, so an exception here is not added
            // to the response errors.
            ReturnFromLeaveDS objLeave = Helper.JSONToObject<ReturnFromLeaveDS>(Request.Content.ReadAsStringAsync().Result);

            try
            {
                LeaveReturnModel ReturnDetails = new LeaveReturnModel();
                apiDS.count = 1;
                apiDS.records = ReturnDetails.GetLateDays(objLeave);
                apiDS.status = 1;
            }
            catch (Exception ex)
            {
                apiDS.errors.Add(new ErrorDS { message = ex.Message });
            }
            return apiDS;
        }
    }
}
