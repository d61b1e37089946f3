namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The ETDS revision found.
    /// </summary>
    public class ETDSResponseMessage : ResponseMessage
    {
        public EtdsDS etdsDs { get; set; }
    }
}
