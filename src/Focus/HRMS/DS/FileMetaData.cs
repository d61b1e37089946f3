namespace Focus.HRMS.DS
{
    /// <summary>
    /// What a stored file belongs to: the module, the transaction and the kind of file.
    /// </summary>
    public class FileMetaData
    {
        public int iModuleId { get; set; }

        public int TransId { get; set; }

        public int iType { get; set; }
    }
}
