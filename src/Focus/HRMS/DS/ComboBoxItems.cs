namespace Focus.HRMS.DS
{
    /// <summary>
    /// A choice of a combo box.
    /// </summary>
    public class ComboBoxItems
    {
        public string Value { get; set; }

        public string Text { get; set; }
    }
}
