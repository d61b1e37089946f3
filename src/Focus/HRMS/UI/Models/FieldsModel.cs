using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The form of a custom field. DataTypeId, DisplayControlType and MinSize are the values of FieldDS that
    /// the form shows under these names.
    /// </summary>
    public class FieldsModel
    {
        public FieldsModel()
        {
            FieldDS = new FieldsDS
            {
                fieldInfoDS = new FieldInfoDS(),
                fieldFormatInfoDS = new FieldFormatInfoDS(),
                fieldmastertableDS = new FieldMasterTableDS(),
                fieldmastertableDSlst = new List<FieldMasterTableDS>(),
                incrementalCondition_DetailsDS = new List<ModuleFieldsIncrementDS>(),
            };
            moduleIncrementList = new List<ModuleIncrement>();
            rulesConditionsDetailsDS = new List<RulesConditionsDetailsDS>();
        }

        public FieldsDS FieldDS { get; set; }

        public int FieldId { get; set; }

        public int iModuleId { get; set; }

        public bool bIsBody { get; set; }

        public int DataTypeId
        {
            get { return FieldDS.iDataTypeId; }
            set { FieldDS.iDataTypeId = value; }
        }

        public int DisplayControlType
        {
            get { return FieldDS.fieldInfoDS.iDisplayControlType; }
            set { FieldDS.fieldInfoDS.iDisplayControlType = value; }
        }

        public int MinSize
        {
            get { return FieldDS.fieldInfoDS.iMinSize; }
            set { FieldDS.fieldInfoDS.iMinSize = value; }
        }

        public int DisplayType { get; set; }

        public string DefaultValue { get; set; }

        /// <summary>
        /// The default value picked in the form's calendar.
        /// </summary>
        public string hcalDeftVal { get; set; }

        /// <summary>
        /// The default of a yes/no field: "1" or "0".
        /// </summary>
        public string boolcheck { get; set; }

        public decimal MinimumValue { get; set; }

        public decimal MaximumValue { get; set; }

        public int IntervalValue { get; set; }

        public int iNoofDecimals { get; set; }

        public List<ModuleIncrement> moduleIncrementList { get; set; }

        public List<RulesConditionsDetailsDS> rulesConditionsDetailsDS { get; set; }

        /// <summary>
        /// Whether the field is still placed in a group of a layout.
        /// </summary>
        public bool IsFieldIdExistInFieldInfo(string fieldId)
        {
            return Helper.GetIntValue(CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select count(*) iCount from cPay_PageViewField where iFieldId = @p0", Helper.GetIntValue(fieldId))[0]["iCount"]) > 0;
        }
    }
}
