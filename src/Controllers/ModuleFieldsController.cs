/*
 * Returns the transaction field list for the given Id by delegating to
 * DynamicScreenModel.GetFields.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using Focus.HRMS.DS;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class ModuleFieldsController : BaseController
    {
        public List<Focus.HRMS.DS.Transaction_Fields> Get(int Id)
        {
            DynamicScreenModel obj = new DynamicScreenModel();
            return obj.GetFields(Id);
        }


    }
}
