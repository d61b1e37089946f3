namespace Focus.HRMS.DS
{
    /// <summary>
    /// The value posted for a grid field of a layout-driven screen.
    /// </summary>
    public class BodyExtraFieldsDS
    {
        public int FieldId { get; set; }

        public string FieldValue { get; set; }
    }
}
