/*
 * Gives the same string-to-integer master type map as the unversioned controller, built the same
 * way through MasterModel.
 */
using System.Collections.Generic;
using System.Web.Http;
using Focus.HRMS.DS;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class MasterTypesV2Controller : BaseController
    {
        public Dictionary<string, int> GetMasterTypes()
        {
            MasterModel masterModel = new MasterModel();
            Dictionary<string, int> masterTypes = masterModel.GetMasterTypes();
            return masterTypes;
        }

    }
}
