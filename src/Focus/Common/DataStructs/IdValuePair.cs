namespace Focus.Common.DataStructs
{
    /// <summary>
    /// An id with a value of any type.
    /// </summary>
    public class IdValuePair
    {
        public int ID { get; set; }

        public object Value { get; set; }
    }
}
