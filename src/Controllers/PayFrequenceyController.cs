/*
 * Serves a GET endpoint that lists the pay frequency periods not locked. It reads them as tuples
 * through the leave application repository and turns each into a LeavePayFrequency.
 */
using HrmsApi.Models;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace HrmsApi.Controllers
{
    public class PayFrequenceyController : BaseController
    {
        [HttpGet]
        public List<LeavePayFrequency> GetLeavePayFrequencey()
        {
            List<Tuple<string, string, long, long>> lstPayFrequencydates = new List<Tuple<string, string, long, long>>();
            List<LeavePayFrequency> lstPayFrequencey = new List<LeavePayFrequency>();
            // The repository is resolved by name through the factory on each request.
            ILeaveApplicationRepository _LeaveApplicationRepository = Factory.GetObject<ILeaveApplicationRepository>(
                                                "LeaveApplicationRepository");

            // A row counts as unlocked when iLock is null or any value but 1, so rows with 0 or 2
            // still appear.
            string query = string.Format("select iPayFrequencyPeriodId PayFrequencyPeriodId,sPeriodName PeriodName,dFromDate FromDate,dToDate ToDate from cuPay_PayFrequencyPeriod_Details where iLock is Null or iLock!=1");
            lstPayFrequencydates = _LeaveApplicationRepository.GetPayFrequencyPeriods(query);
            // The tuple order is id, name, from, to. The two long date values are passed on as
            // their digit strings.
            lstPayFrequencydates.ForEach(p => lstPayFrequencey.Add(new LeavePayFrequency { PayFrequencyPeriodId = p.Item1, PeriodName = p.Item2, FromDate = p.Item3.ToString(), ToDate = p.Item4.ToString() }));
            return lstPayFrequencey;
        }
    }
}
