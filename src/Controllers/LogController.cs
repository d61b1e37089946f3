/*
 * Accepts a posted string and writes it to the server's error log, so clients can record failures
 * there.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using HrmsApi.Models;
using log4net;
using log4net.Repository;
using System;
using System.Web;
using System.Web.Http;
using System.Web.Routing;

namespace HrmsApi.Controllers
{
    public class LogController : ApiController
    {
        [HttpPost]
        public void SetLog(String log)
        {
            Logger.Error(log);
        }
        
    }
}
