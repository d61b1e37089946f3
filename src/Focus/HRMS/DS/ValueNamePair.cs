namespace Focus.HRMS.DS
{
    /// <summary>
    /// A value with the id it belongs to.
    /// </summary>
    public class ValueNamePair
    {
        public string Value { get; set; }

        public string Id { get; set; }
    }
}
