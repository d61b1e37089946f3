namespace Focus.HRMS.DS
{
    /// <summary>
    /// A choice of a combo list: the id, as a number and as text, and the text shown.
    /// </summary>
    public class IdValuePair<T>
    {
        public int ID { get; set; }

        public T Value { get; set; }

        public string sID { get; set; }
    }
}
