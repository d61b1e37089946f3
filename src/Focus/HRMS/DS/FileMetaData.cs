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

        public string Id { get; set; }

        public string CreatedBy { get; set; }

        public string CreatedDate { get; set; }

        public string ContentType { get; set; }

        public string iFieldId { get; set; }
    }
}
