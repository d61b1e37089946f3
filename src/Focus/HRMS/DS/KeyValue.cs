/*
 * Holds one text key together with one text value, both plain settable properties with no checks.
 */
namespace Focus.HRMS.DS
{
    public class KeyValue
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
