/*
 * Returns the leave components, those of component type 5, as a map from component id to name,
 * read through the leave application repository with a fixed query.
 */
using HrmsApi.Models;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.UI.Models;
using Focus.HRMS.UI.Controllers;
using System.Collections.Generic;
using System.Web.Http;

namespace HrmsApi.Controllers
{
    public class LeaveTypeController : BaseController
    {
        [HttpGet]
        public Dictionary<string, string> LeaveType()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            ILeaveApplicationRepository _LeaveApplicationRepository = Factory.GetObject<ILeaveApplicationRepository>(
                                            "LeaveApplicationRepository");
            // Only C.sName is selected, so the join to the language table for language 0 does not
            // affect the returned names.
            string strQuery = @"select c.iComponentId,c.sName from cPay_Components C
                                                left join cPay_ComponentsLanguage CL on CL.iComponentId=C.iComponentId and CL.iLanguageId=0
                                                where C.iType=5";
            List<ValueNamePair> leaveComponents = _LeaveApplicationRepository.GetLeaveComponents(strQuery);
            foreach(ValueNamePair list in leaveComponents)
            {
                // Dictionary.Add throws on a repeated id, and with no catch here the exception
                // leaves the action.
                dictionary.Add(list.Id, list.Value);
            }
            return dictionary;
        }
    }
}
