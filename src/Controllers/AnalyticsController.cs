/*
 * Exposes dashboard endpoints that all return a ResponseDS envelope: one reads the dashboard
 * through AnalyticsDashboardModel, one returns a label built from a dashboard id, and one saves a
 * posted definition. Every method catches exceptions, logs them and puts the message into errors
 * instead of throwing, so callers must check status and errors.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using HrmsApi.Models;
using System.Web.Http;


namespace HrmsApi.Controllers
{
    public class AnalyticsController : BaseController
    {
        public ResponseDS GetDashboard()
        {
            ResponseDS responseDS = new ResponseDS();
            string errors = string.Empty;
            try
            {
                AnalyticsDashboardModel analyticsDashboardModel = new AnalyticsDashboardModel();

                // count is fixed at 1 whatever GetDashboard returns.
                responseDS.count = 1;
                responseDS.records = analyticsDashboardModel.GetDashboard(errors);
                responseDS.status = 1;

            }
            catch (System.Exception exc)
            {
                responseDS.errors.Add(new ErrorDS() { message = exc.Message });
                Logger.Error(exc);
            }

            return responseDS;
        }
        public ResponseDS GetDashboard(int iDashboardId)
        {
            ResponseDS responseDS = new ResponseDS();
            try
            {
                responseDS.count = 1;
                // Makes no data call: records is a one-item list holding the fixed prefix joined
                // to the id, so id 7 gives the prefix followed by "7".
                responseDS.records = new System.Collections.Generic.List<string>() { "GetLyteDashboards" + iDashboardId.ToString() };
                responseDS.status = 1;
            }
            catch (System.Exception exc)
            {
                responseDS.errors.Add(new ErrorDS() { message = exc.Message});
                Logger.Error(exc);
            }
            return responseDS;
        }
        public ResponseDS SetDashBoard(AnalyticsDashboardDef analyticsDashboardDef)
        {
            ResponseDS responseDS = new ResponseDS();
            string errors = string.Empty;
            try
            {
                AnalyticsDashboardModel analyticsDashboardModel = new AnalyticsDashboardModel();
                analyticsDashboardModel.SaveDashboard(analyticsDashboardDef, ref errors);
                // SaveDashboard reports failure through the ref string, so any non-empty text
                // marks the save as failed with status 0. count is 0 on both paths because nothing
                // is returned.
                if (errors!="")
                {
                    responseDS.errors.Add(new ErrorDS() { message = errors });
                    responseDS.count = 0;
                    responseDS.status = 0;
                }
                else
                {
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
