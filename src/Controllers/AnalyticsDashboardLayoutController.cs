/*
 * Web API endpoints that read and save an analytics dashboard's layout by passing the work to
 * AnalyticsDashboardModel and wrapping the outcome in a ResponseDS envelope. Reading returns
 * whatever the model produces as records. Saving reports success with status 1, or failure with
 * status 0 and the model's error text. Exceptions are caught, logged and added to the envelope's
 * error list, so status is never set to 1 on that path.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using HrmsApi.Models;
using System.Web.Http;

namespace HrmsApi.Controllers
{
    public class AnalyticsDashboardLayoutController : BaseController
    {
        public ResponseDS GetDashboardLayout(int iDashboardId)
        {
            ResponseDS responseDS = new ResponseDS();
            try
            {
                string errors = string.Empty;
                AnalyticsDashboardModel analyticsDashboardModel = new AnalyticsDashboardModel();

                // Count is set before the fetch, so it stays 1 even when the model throws.
                responseDS.count = 1;
                responseDS.records = analyticsDashboardModel.GetDashboardLayout(ref errors, iDashboardId);
                responseDS.status = 1;

                return responseDS;
            }
            catch (System.Exception exc)
            {
                responseDS.errors.Add(new ErrorDS() { message = exc.Message });
                Logger.Error(exc);
            }

            return responseDS;
        }
        [System.Web.Mvc.HttpPost]
        public ResponseDS SetDashboardLayout(System.Collections.Generic.List<AnalyticsDashboardLayoutDS> lstanalyticsDashboardLayoutDSS)
        {
            ResponseDS responseDS = new ResponseDS();
            string errors = string.Empty;
            try
            {
                AnalyticsDashboardModel analyticsDashboardModel = new AnalyticsDashboardModel();
                analyticsDashboardModel.SaveDashboardLayout(lstanalyticsDashboardLayoutDSS, ref errors);
                // The model reports save problems by filling errors instead of throwing, and any
                // non-empty text counts as failure.
                if (errors != "")
                {
                    responseDS.errors.Add(new ErrorDS() { message = errors });
                    responseDS.count = 0;
                    responseDS.status = 0;
                }
                else
                {
                    // No records are returned on a successful save, so count stays 0.
                    responseDS.count = 0;
                    responseDS.status = 1;
                }
                return responseDS;
            }
            catch (System.Exception exc)
            {
                responseDS.errors.Add(new ErrorDS() { message = exc.Message });
                Logger.Error(exc);
            }
            return responseDS;
        }
    }
}
