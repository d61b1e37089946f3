/*
 * Returns a company's employee list from VideoCaptureDS.GetEmployees in a ResponseDS envelope;
 * this controller derives directly from ApiController rather than BaseController.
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
    public class VideoCaptureController : ApiController
    {
        public ResponseDS GetEmployees(string sCompanyCode)
        {
            ResponseDS objRes = new ResponseDS();

            try
            {

                List<Focus.HRMS.DS.EmployeeDS> objdata = Focus.HRMS.DS.VideoCaptureDS.GetEmployees(sCompanyCode);

                // count is fixed at 1 rather than the number of employees returned.
                objRes.count = 1;
                objRes.records = objdata;
                objRes.status = (int)HelperMethods.StatusCodes.SUCCESS;

            }
            catch (Exception ex)
            {
                // Errors are carried in the envelope rather than as an HTTP error status, so the
                // caller still receives a response object.
                objRes.errors.Add(new ErrorDS() { message = ex.Message });
                Logger.Error(ex);
            }
            return objRes;
        }
    }
}
