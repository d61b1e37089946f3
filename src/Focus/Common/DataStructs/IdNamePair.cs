namespace Focus.Common.DataStructs
{
    public class IdNamePair
    {
        public int ID { get; set; }
    }
}
