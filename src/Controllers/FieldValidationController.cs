/*
 * Checks a field name against a module through the API fields model and returns the model's answer
 * as the response records.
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
    public class FieldValidationController : BaseController
    {
        /// <summary>
        /// Checking field availability
        /// </summary>
        [HttpGet]
        public ResponseDS CheckForFieldName(string FieldName, int iModuleId)
        {
            ResponseDS apiDS = new ResponseDS();
            Models.FieldsModel fieldModel = new Models.FieldsModel();
            try
            {
                apiDS.count = 1;
                apiDS.records = fieldModel.CheckForFieldName(FieldName, iModuleId);
                apiDS.status = 1;
            }
            catch(Exception ex)
            {
                // An exception leaves status not set to 1 and puts its message in errors, so
                // callers need to read both.
                apiDS.errors.Add(new ErrorDS { message = ex.Message });
            }

            return apiDS;
        }
    }
}
