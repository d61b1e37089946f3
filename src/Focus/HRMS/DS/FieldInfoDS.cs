namespace Focus.HRMS.DS
{
    /// <summary>
    /// The HRMS part of a custom field's definition: its group, control, sizes, limits and default.
    /// </summary>
    public class FieldInfoDS
    {
        /// <summary>
        /// The module field group the field belongs to.
        /// </summary>
        public int iGroupId { get; set; }

        /// <summary>
        /// The kind of that group (FieldsGroupType): 0 header, 1 body.
        /// </summary>
        public int bGroupType { get; set; }

        public string sFieldName { get; set; }

        public string sApiField { get; set; }

        public int iDisplayControlType { get; set; }

        public int iMinSize { get; set; }

        public int iMaxSize { get; set; }

        public int iDisplayType { get; set; }

        public string sDefaultValue { get; set; }

        public int iIntervalValue { get; set; }

        public decimal MaximumValue { get; set; }

        public decimal dMinimumValue { get; set; }

        public decimal dMaximumValue { get; set; }

        public string sExternalDisplayMember { get; set; }

        public string sExternalValueMember { get; set; }

        /// <summary>
        /// Comma-separated ids of the fields a delete applies to.
        /// </summary>
        public string sFieldsList { get; set; }
    }
}
