/*
 * Pairs an integer id with a name, an optional extra text and an untyped object carried alongside;
 * every property stays settable after construction.
 */
namespace Focus.Common.DataStructs
{
    public class IdNamePair
    {
        public IdNamePair() { }

        /// <summary>
        /// ExtraInfo stays null when this constructor is used.
        /// </summary>
        public IdNamePair(int id, string name, object tag)
        {
            ID = id;
            Name = name;
            Tag = tag;
        }

        public IdNamePair(int id, string name, string extraInfo, object tag)
        {
            ID = id;
            Name = name;
            ExtraInfo = extraInfo;
            Tag = tag;
        }

        public int ID { get; set; }

        public string Name { get; set; }

        public object Tag { get; set; }

        public string ExtraInfo { get; set; }
    }
}
