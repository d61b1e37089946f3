namespace Focus.HRMS.DS
{
    /// <summary>
    /// A named value: a field of a grid row, a period of a list of dates.
    /// </summary>
    public class ValueNamePair
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
