/*
 * Pairs a text key and a text value, and also carries an integer iType alongside them.
 */
namespace Focus.HRMS.DS
{
    public class KeyValuePair
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public int iType { get; set; }
    }
}
