namespace Focus.HRMS.DS
{
    /// <summary>
    /// A Dialogflow agent setting of the company (ES or CX), with the key file kept in the file store under
    /// FileUploadGUID; sAttachment and FilePath name the file and its copy on the server once it is loaded.
    /// </summary>
    public class DialogFlowDS
    {
        public int iSettingId { get; set; }

        public bool bIsDialogflowCX { get; set; }

        public string sProjectId { get; set; }

        public string sAgentId { get; set; }

        public string sLocation { get; set; }

        public string sLanguageCode { get; set; }

        public string FileUploadGUID { get; set; }

        public string sAttachment { get; set; }

        public string FilePath { get; set; }
    }
}
