/*
 * Exposes a POST endpoint for employee gross and component values. It unpacks employee and
 * component CSV strings plus a numeric date from the request body, passes them to
 * DynamicScreenModel, and returns the model's list unchanged.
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
    public class GetEmpGrossAndOtherComponentValueController: BaseController
    {
        [HttpPost]
        public List<EmpGrossAndOtherComponentsDs> Set(EmpNetParams EmpNetParams)
        {
            // A null request body throws here, before the model is reached.
            string csvEmp = EmpNetParams.csvEmp;
            string csvComponents = EmpNetParams.csvComponents;
            long iDate = EmpNetParams.iDate;
            List<EmpGrossAndOtherComponentsDs> retList = new List<EmpGrossAndOtherComponentsDs>();
            DynamicScreenModel objDtm = new DynamicScreenModel();            
            retList = objDtm.GetEmpGrossAndOtherComponentValue(csvEmp, csvComponents, iDate);
            return retList;
        }
    }
}
