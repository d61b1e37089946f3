namespace Focus.HRMS.DS
{
    /// <summary>
    /// A row of text values: an id or caption and the values that go with it.
    /// </summary>
    public class CommonDS
    {
        public string ID { get; set; }

        public string Value { get; set; }

        public string Value1 { get; set; }

        public string Value2 { get; set; }
    }
}
