/*
 * Returns an employee's message board. The notification model fills its own lstApi_AlertDLDS list,
 * which becomes the response records.
 */
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using HrmsApi.Models;
using System;
using System.Web.Http;

namespace HrmsApi.Controllers
{
    public class MessegeController : BaseController
    {
        public ResponseDS Get( int iEmpId)
        {
                ResponseDS response = new ResponseDS();
            try
            {
                NotificationModel notification = new NotificationModel();
                response.count = 1;
                // GetMessageBoard fills a list on the model instead of returning one, so records
                // can only be read after this call.
                notification.GetMessageBoard(iEmpId);
                response.records = notification.lstApi_AlertDLDS;
                response.status = 1;
            }

            catch (Exception exc)
            {
                response.errors.Add(new ErrorDS() { message = exc.Message });
                Logger.Error( exc);
            }
            return response;
}
        }
}
