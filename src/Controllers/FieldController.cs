/*
 * Creates or updates a custom field from request parameters, and places a new field on the page
 * layout. Set copies the arguments into an HRMS UI fields model and resolves its default value,
 * minimum, maximum and external-field settings. It then hands that model to the API fields model's
 * Save. The outcome, or any exception message, is returned in a ResponseDS.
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
    public class FieldController : BaseController
    {
        #region Create/Update Field

        /// <summary>
        /// Creating New Custom Filed
        /// </summary>
        [HttpPost]
        public ResponseDS Set(int bGroupType = 0, int iGroupId = 0, string sCaption = null, string Name = null, string ApiField = null,
                                int DataTypeId = 0, int ControlType = 0, int MinSize = 0, int MaxSize = 0,
                                int iTransId = 0, int iModuleId = 0, bool bIsBody = false, int iDisplayType = 0)
        {
            // The UI model carries the field definition, while the API model does the saving and
            // the layout placement.
            Focus.HRMS.UI.Models.FieldsModel fields = new Focus.HRMS.UI.Models.FieldsModel();
            HrmsApi.Models.FieldsModel fieldModel = new Models.FieldsModel();
            fields.bIsBody = bIsBody;
            fields.FieldDS.fieldInfoDS.iGroupId = iGroupId;
            fields.FieldDS.fieldInfoDS.bGroupType = bGroupType;
            fields.FieldDS.sCaption = sCaption;
            fields.FieldDS.fieldInfoDS.sFieldName = Name;
            fields.FieldDS.fieldInfoDS.sApiField = ApiField;
            fields.FieldDS.iDataTypeId = DataTypeId;
            fields.FieldDS.fieldInfoDS.iDisplayControlType = ControlType;
            fields.FieldDS.fieldInfoDS.iMinSize = MinSize;
            fields.FieldDS.fieldInfoDS.iMaxSize = MaxSize;
            fields.FieldDS.iTransId = iTransId;

            fields.iModuleId = iModuleId;
            fields.DisplayType = iDisplayType;
            MastersModel mastersModel = new MastersModel();

            // Default value precedence: a non-empty hcalDeftVal wins, else an existing
            // DefaultValue is kept, else boolcheck maps to "1" when it reads as 1 and to "0"
            // otherwise.
            if (fields.hcalDeftVal != null)
            {
                if (fields.hcalDeftVal.Length > 0)
                {
                    fields.DefaultValue = fields.hcalDeftVal;
                }
            }
            else if (fields.DefaultValue != null)
            {
                if (fields.DefaultValue.Length > 0)
                {
                    fields.DefaultValue = fields.DefaultValue;
                }
            }
            else if (fields.boolcheck != null)
            {
                if (Helper.GetIntValue(fields.boolcheck) == 1)
                {
                    fields.DefaultValue = "1";
                }
                else
                {
                    fields.DefaultValue = "0";
                }
            }

            // When DataTypeId is 0 and MinSize is not negative, MinSize becomes the minimum value;
            // for example, MinSize 3 gives MinimumValue 3.
            if (fields.DataTypeId == 0)
            {
                if (fields.MinSize >= 0)
                {
                    fields.MinimumValue = fields.MinSize;
                }
            }
            if (fields.MinimumValue <= 0 || fields.MinimumValue >= 0)
            {
                fields.FieldDS.fieldInfoDS.dMinimumValue = fields.MinimumValue;
            }
            // A maximum is copied only when it is positive, so 0 leaves dMaximumValue as it was.
            if (fields.MaximumValue > 0)
            {
                fields.FieldDS.fieldInfoDS.dMaximumValue = fields.MaximumValue;
            }

            //For External Data Type Fields
            if (fields.FieldDS.fieldInfoDS.sExternalDisplayMember != null && fields.FieldDS.fieldInfoDS.sExternalDisplayMember.Length > 0)
            {
                // External display and value members hold field IDs as text and are replaced by
                // the field names mastersModel returns; text that is not numeric makes
                // Convert.ToInt32 throw before the try block is reached.
                fields.FieldDS.fieldInfoDS.sExternalDisplayMember = mastersModel.GetFieldNameById(Convert.ToInt32(fields.FieldDS.fieldInfoDS.sExternalDisplayMember));
            }
            if (fields.FieldDS.fieldInfoDS.sExternalValueMember != null && fields.FieldDS.fieldInfoDS.sExternalValueMember.Length > 0)
            {
                fields.FieldDS.fieldInfoDS.sExternalValueMember = mastersModel.GetFieldNameById(Convert.ToInt32(fields.FieldDS.fieldInfoDS.sExternalValueMember));
            }

            ResponseDS apiDS = new ResponseDS();
            try
            {
                apiDS.count = 1;
                AcknowledgeType result = default(AcknowledgeType);
                // records keeps Save's result even if the layout step below replaces result.
                apiDS.records = result = fieldModel.Save(fields);
                if (fields.FieldDS.iTransId == 0)
                {
                    // Only new fields (iTransId 0) are added to the page layout, and Message then
                    // reports this step's outcome instead of Save's.
                    result = fieldModel.AddFieldInPageLayout(fields.DisplayType);

                }
                apiDS.Message = result.ToString();
                apiDS.status = 1;
            }
            catch(Exception ex)
            {
                // On failure, status is not set to 1 and the exception message is added to errors.
                apiDS.errors.Add(new ErrorDS { message = ex.Message });
            }

            return apiDS;
        }
        #endregion Save
    }
}
