
namespace Focus.HRMS.DS
{
    /// <summary>
    /// An id with its value, and a second id as text.
    /// </summary>
    public class IdValuePair<T>
    {
        public int ID { get; set; }

        public T Value { get; set; }

        public string sID { get; set; }

    }
}
