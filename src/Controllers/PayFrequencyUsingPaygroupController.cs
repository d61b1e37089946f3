/*
 * Exposes a GET endpoint that returns the pay periods of a pay group through DynamicScreenModel.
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
    public class PayFrequencyUsingPaygroupController : BaseController
    {
        [HttpGet]
        public List<PayPeriodDS> Get(int iPaygroup)
        {
            var retList = new List<PayPeriodDS>();
            // A zero or negative pay group id skips the model call and returns an empty list
            // rather than an error.
            if (iPaygroup > 0)
            {
                var model = new DynamicScreenModel();
                retList = model.PayFrequencyUsingPaygroup(iPaygroup);
                
            }
                
            return retList;
        }
    }
}
