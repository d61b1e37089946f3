namespace Focus.HRMS.DS
{
    /// <summary>
    /// A stored record.
    /// </summary>
    public class EntityBase
    {
        public int iTransId { get; set; }
    }
}
