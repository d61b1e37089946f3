/*
 * Lists every employee other than the requesting one whose revision date is on or before the given
 * start date, as a map from id to display value built from the masters combo data. EmpId and
 * FromDate are parsed with TryParse, so unparseable text becomes 0; EmpId "12" with a bad date
 * gives "e.iMasterId != 12 and iRevisionDate<= 0". Dictionary.Add throws if an id is repeated.
 */
using HrmsApi.Models;
using Focus.HRMS.DS;
using Focus.HRMS.UI.Controllers;
using System.Collections.Generic;
using System.Web.Http;

namespace HrmsApi.Controllers
{
    public class SubEmployeeController : BaseController
    {
        [HttpPost]
        public Dictionary<string, string> GetSubEmployee(Leaves subEmployee)
        {
            string cond;
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            List<IdValuePair<string>> Employee = new List<IdValuePair<string>>();
            ComboData objCompo = new ComboData();
            long empIdValue;
            long fromDateValue;
            long.TryParse(subEmployee.EmpId, out empIdValue);
            long.TryParse(subEmployee.FromDate, out fromDateValue);
            cond = "e.iMasterId != " + empIdValue + " and iRevisionDate<= " + fromDateValue;
            objCompo.cond = cond;
            objCompo.moduleid = (int)CustomModules.Employee;
            Employee = new Focus.HRMS.UI.Models.MastersModel(objCompo).RenderMasters1();
            foreach (IdValuePair<string> employeeItem in Employee)
            {
                dictionary.Add(employeeItem.sID, employeeItem.Value);
            }
            return dictionary;
        }
    }
}
