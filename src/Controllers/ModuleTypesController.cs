/*
 * Returns every transaction screen by creating a DynamicScreenModel and calling GetModuleTypes,
 * with no parameters or filtering.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using Focus.HRMS.DS;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class ModuleTypesController : BaseController
    {
        public List<Focus.HRMS.DS.TransactionScreens> Get()
        {
            DynamicScreenModel obj = new DynamicScreenModel();
            return obj.GetModuleTypes();
        }


      
    }
}
