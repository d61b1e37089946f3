namespace Focus.HRMS.DS
{
    /// <summary>
    /// The caption the company gave a field of a module.
    /// </summary>
    public class RenameLabelsDS
    {
        public int iModuleId { get; set; }

        public string sModuleName { get; set; }

        public int iFieldId { get; set; }

        public string sFieldName { get; set; }

        public string sCaption { get; set; }
    }
}
