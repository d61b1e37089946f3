/*
 * Web API endpoints that list, save and remove dashlets through AnalyticsDashboardModel, each
 * wrapping the outcome in a ResponseDS. Save and removal read the model's ref error string:
 * non-empty text becomes an error entry with status 0, and empty text gives status 1. Two POST
 * actions share the name SetDashlet, and the one taking an int removes a dashlet. Thrown
 * exceptions are logged and their message is added to the response errors.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using HrmsApi.Models;
using System.Web.Http;

namespace HrmsApi.Controllers
{
    public class AnalyticsDashletController : BaseController
    {
        public ResponseDS GetDashlets()
        {
            ResponseDS responseDS = new ResponseDS();
            try
            {
                string errors = string.Empty;
                AnalyticsDashboardModel analyticsDashboardModel = new AnalyticsDashboardModel();
                responseDS.count = 1;
                // Errors is passed by value here, unlike in the save and remove calls, so only a
                // thrown exception takes this request off the success path.
                responseDS.records = analyticsDashboardModel.GetDashlet(errors);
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
        public ResponseDS SetDashlet(DashletDS dashletDS)
        {
            ResponseDS responseDS = new ResponseDS();
            string errors = string.Empty;
            try
            {
                AnalyticsDashboardModel analyticsDashboardModel = new AnalyticsDashboardModel();
                // The returned id is sent back as records only when the model left errors empty.
                int iDashletId = analyticsDashboardModel.SaveDashlet(dashletDS, ref errors);
                if (errors != "")
                {
                    responseDS.errors.Add(new ErrorDS() { message = errors });
                    responseDS.count = 0;
                    responseDS.status = 0;
                }
                else
                {
                    responseDS.count = 0;
                    responseDS.status = 1;
                    responseDS.records = iDashletId;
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
        /// <summary>
        /// This overload shares its name with the save action, so Web API picks between the two by
        /// the parameters the request binds; passing an int id leads to RemoveDashlet.
        /// </summary>
        [System.Web.Mvc.HttpPost]
        public ResponseDS SetDashlet(int iDashletId)
        {
            ResponseDS responseDS = new ResponseDS();
            string errors = string.Empty;
            try
            {
                AnalyticsDashboardModel analyticsDashboardModel = new AnalyticsDashboardModel();
                analyticsDashboardModel.RemoveDashlet(iDashletId, ref errors);
                // Same convention as the save path: failure comes back through the ref string, not
                // through an exception.
                if (errors != "")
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
