/*
 * Returns the application modules, and the field groups of one module, both read through the API
 * fields model.
 */
using System;
using System.Web.Http;
using DataTable = System.Data.DataTable;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.DS;
using Focus.HRMS.UI.Models;
using HrmsApi.Models;


namespace HrmsApi.Controllers
{
    public class LoadFieldModulesController : BaseController
    {
        /// <summary>
        /// Loading Modules
        /// </summary>
        [HttpGet]
        public ResponseDS LoadAppModules()
        {   
            ResponseDS apiDS = new ResponseDS();
            Models.FieldsModel fieldModel = new Models.FieldsModel();
            try
            {
                apiDS.count = 1;
                // Takes no input, and the whole module list from GetAppModules is returned as
                // records with count 1.
                apiDS.records = fieldModel.GetAppModules();
                apiDS.status = 1;
            }
            catch(Exception ex)
            {
                apiDS.errors.Add(new ErrorDS { message = ex.Message });
            }
            return apiDS;
        }

        /// <summary>
        /// This action answers POST only, with iModuleId as its single input.
        /// </summary>
        [HttpPost]
        public ResponseDS LoadModuleFieldsGroup(int iModuleId)
        {
            ResponseDS apiDS = new ResponseDS();
            Models.FieldsModel fieldModel = new Models.FieldsModel();
            try
            {
                apiDS.count = 1;
                apiDS.records = fieldModel.GetModuleFieldsGroup(iModuleId);
                apiDS.status = 1;
            }
            catch(Exception ex)
            {
                // In both actions, an exception leaves status not set to 1 and puts its message in
                // errors.
                apiDS.errors.Add(new ErrorDS { message = ex.Message });
            }
            return apiDS;
        }
    }
}
