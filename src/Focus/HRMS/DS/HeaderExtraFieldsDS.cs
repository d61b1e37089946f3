namespace Focus.HRMS.DS
{
    /// <summary>
    /// The value posted for a header field of a layout-driven screen.
    /// </summary>
    public class HeaderExtraFieldsDS
    {
        public int FieldId { get; set; }

        public string FieldValue { get; set; }
    }
}
