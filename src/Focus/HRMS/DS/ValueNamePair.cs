
namespace Focus.HRMS.DS
{
    /// <summary>
    /// A named value: a field of a grid row, a period of a list of dates.
    /// </summary>
    public class ValueNamePair
    {
        public string Name { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// The id of a row read into pairs; Value and Value1 to Value4 then hold its other columns.
        /// </summary>
        public string Id { get; set; }

        public string Value1 { get; set; }

        public string Value2 { get; set; }

        public string Value3 { get; set; }

        public string Value4 { get; set; }

    }
}
