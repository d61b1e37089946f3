/*
 * Passes the raw POST body to DynamicScreenModel.GetInnerLoad and returns its response, with
 * records copied from the DataSource that the model filled.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class CommonInnerLoadController : BaseController
    {
        [HttpPost]
        public ResponseDS Set()
        {
            ResponseDS objRes = new ResponseDS();

            try
            {    
                DynamicScreenModel objdyn = new DynamicScreenModel();
                // .Result blocks until the body is read. On any exception the error is only
                // logged, and the caller gets an empty ResponseDS with no error entry.
                objRes = objdyn.GetInnerLoad(Request.Content.ReadAsStringAsync().Result);
                objRes.records = objRes.DataSource;
               
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            return objRes;
        }
    }
}
