/*
 * Removes custom fields and loads a single field through the API fields model, reporting any
 * exception as an error message in the ResponseDS.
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
    public class FieldCustomizationController : BaseController
    {
        /// <summary>
        /// Removing Field
        /// </summary>
        [HttpPost]
        public ResponseDS Remove(int screenID, int recordId)
        {
            ResponseDS apiDS = new ResponseDS();
            Models.FieldsModel fieldModel = new Models.FieldsModel();
            // The HRMS UI model is used only for the existence check; the deletion itself goes
            // through the API model.
            Focus.HRMS.UI.Models.FieldsModel fieldModelHRMS = new Focus.HRMS.UI.Models.FieldsModel();
            try
            {
                // Checking whether fieldId exist in assigned grouping or not and delete fields
                bool bFieldId = fieldModelHRMS.IsFieldIdExistInFieldInfo(recordId.ToString());
                // Deletion happens only when IsFieldIdExistInFieldInfo returns false for recordId;
                // otherwise the response comes back with no records, no status 1 and no error.
                if (!bFieldId)
                {
                    apiDS.count = 1;
                    apiDS.records = fieldModel.Delete(recordId.ToString());
                    apiDS.status = 1;
                }
            }
            catch(Exception ex)
            {
                apiDS.errors.Add(new ErrorDS { message = ex.Message });
            }
            return apiDS;
        }

        /// <summary>
        /// Fetching siingle record
        /// </summary>
        [HttpGet]
        public ResponseDS Fetch(int recordId)
        {
            ResponseDS apiDS = new ResponseDS();
            Models.FieldsModel fieldModel = new Models.FieldsModel();
            try
            {
                apiDS.count = 1;
                // Loads the field with this record ID, and count is reported as 1 whatever Load
                // returns.
                apiDS.records = fieldModel.Load(recordId);
                apiDS.status = 1;
            }
            catch(Exception ex)
            {
                apiDS.errors.Add(new ErrorDS { message = ex.Message });
            }
            return apiDS;
        }
    }
}
