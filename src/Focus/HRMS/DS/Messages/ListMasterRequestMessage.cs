namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for list-master entries: of a type (lstmaster.iTypeId), or one (lstmaster.iTransId with type 0).
    /// </summary>
    public class ListMasterRequestMessage : RequestMessage
    {
        public ListMasterDS lstmaster { get; set; }
    }
}
