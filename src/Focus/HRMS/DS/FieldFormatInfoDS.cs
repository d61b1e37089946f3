namespace Focus.HRMS.DS
{
    /// <summary>
    /// The format part of a field's definition.
    /// </summary>
    public class FieldFormatInfoDS
    {
        /// <summary>
        /// Comma-separated ids of the fields a delete applies to.
        /// </summary>
        public string sFieldsList { get; set; }
    }
}
