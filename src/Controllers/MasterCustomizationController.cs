/*
 * Adds, updates and removes extra fields on master types through the masters business layer,
 * scoped to the current company through Helper. Each action turns the layer's integer status into
 * the response: 1 gives count 1 and Message SUCCESS, and any other value gives Message FAIL. An
 * exception adds an error instead.
 */
using System;
using System.Web.Http;
using Focus.HRMS.DS;
using HrmsApi.Models;


namespace HrmsApi.Controllers
{
    public class MasterCustomizationController : BaseController
    {
        /// <summary>
        /// Adding or updating an extra master field
        /// </summary>
        [HttpPost]
        public ResponseDS Set(Focus.Masters.DataStructs.AddField objField)
        {
            ResponseDS apiDS = new ResponseDS();
            try
            {
                string oError = string.Empty;
                Focus.Masters.BL.MasterCustomization masterCustomization = new Focus.Masters.BL.MasterCustomization();
                // A positive FieldId marks an existing field to update with the current language,
                // alternate language and company; 0 or a negative value saves objField as a new
                // extra field.
                if (objField.FieldsDetails.FieldId > 0)
                {
                    // The module-type argument is passed as its default value.
                    apiDS.status = masterCustomization.UpdateField(objField.FieldsDetails, ref oError, Helper.GetLanguageId, Helper.GetAlternateLanguageId, Helper.GetCompanyID, default(Focus.Masters.DataStructs.ExModType));
                }
                else
                {
                    apiDS.status = masterCustomization.SaveExtraField(objField, ref oError, Helper.GetCompanyID, false);
                }

                if (apiDS.status == 1)
                {
                    apiDS.count = 1;
                    apiDS.Message = "SUCCESS";
                }
                else
                {
                    apiDS.Message = "FAIL";
                }
            }
            catch (Exception ex)
            {
                apiDS.errors.Add(new ErrorDS { message = ex.Message });
            }
            return apiDS;
        }

        /// <summary>
        /// Removing an extra master field
        /// </summary>
        public ResponseDS Remove(int iMasterTypeId, int iFieldId)
        {
            ResponseDS apiDS = new ResponseDS();
            try
            {
                string oError = string.Empty;
                // DeleteExtraField takes an array of field IDs, so the single ID is wrapped in a
                // one-element array.
                int[] arrFieldIds = new int[] { iFieldId };
                Focus.Masters.BL.MasterCustomization masterCustomization = new Focus.Masters.BL.MasterCustomization();
                // Status comes straight from the business layer, which also receives the company
                // ID from Helper.
                apiDS.status = masterCustomization.DeleteExtraField(iMasterTypeId, arrFieldIds, Helper.GetCompanyID, ref oError);

                if (apiDS.status == 1)
                {
                    apiDS.count = 1;
                    apiDS.Message = "SUCCESS";
                }
                else
                {
                    apiDS.Message = "FAIL";
                }
            }
            catch (Exception ex)
            {
                apiDS.errors.Add(new ErrorDS { message = ex.Message });
            }
            return apiDS;
        }
    }
}
