/*
 * Logs a caller-supplied message at Info level and answers with a success response that carries no
 * records.
 */
using Focus.HRMS.DS.Common;
using HrmsApi.Models;
using System;

namespace HrmsApi.Controllers
{
    public class ExcaptionLogAPIController : BaseController
    {
        public ResponseDS Get(string ExceptionLogMsg)
        {
            ResponseDS apiDS = new ResponseDS();
            try
            {
                // Count and status are set before logging, so if Logger.Info throws, the error is
                // logged and the response still reports status 1.
                apiDS.count = 1;
                apiDS.records = null;
                apiDS.status = 1; 
                Logger.Info(ExceptionLogMsg);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
           
            return apiDS;
        }
    }
}
