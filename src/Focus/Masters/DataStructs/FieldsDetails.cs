namespace Focus.Masters.DataStructs
{
    /// <summary>
    /// An extra field of a master: its column in the master's table, and its captions.
    /// </summary>
    public class FieldsDetails
    {
        /// <summary>
        /// The field's id; 0 for a new field.
        /// </summary>
        public int FieldId { get; set; }

        /// <summary>
        /// The column's name.
        /// </summary>
        public string FieldName { get; set; }

        public string Caption { get; set; }

        /// <summary>
        /// The caption in the company's alternate language.
        /// </summary>
        public string AltCaption { get; set; }

        /// <summary>
        /// 8 text (Size characters at most), 6 a number with Size decimals, anything else a whole number.
        /// </summary>
        public int DataType { get; set; }

        public int Size { get; set; }

        public string DefaultValue { get; set; }
    }
}
