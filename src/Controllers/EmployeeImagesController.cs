/*
 * Passes the company code and host name to VideoCaptureDS.GetEmployeeImages and returns the
 * resulting list in a ResponseDS envelope, with failures reported inside the envelope.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Web.Http;
using System.Net.Http;
using System.Net.Http.Headers;
using Focus.HRMS.DS.Common;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class EmployeeImagesController : BaseController
    {
        public ResponseDS GetEmployeeImages(string sCompanyCode, string sHostName = "")
        {
            ResponseDS objRes = new ResponseDS();

            try
            {

                List<Focus.HRMS.DS.FacialRecognitionDS> objdata = Focus.HRMS.DS.VideoCaptureDS.GetEmployeeImages(sCompanyCode, sHostName);

                // count is set to 1 no matter how many records the list holds.
                objRes.count = 1;
                objRes.records = objdata;
                objRes.status = (int)HelperMethods.StatusCodes.SUCCESS;

            }
            catch (Exception ex)
            {
                // If GetEmployeeImages throws, records and status are never assigned, and only the
                // error message is added and logged.
                objRes.errors.Add(new ErrorDS() { message = ex.Message });
                Logger.Error(ex);
            }
            return objRes;
        }
    }
}
