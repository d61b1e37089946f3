namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A module's standard print layout in a language.
    /// </summary>
    public class StandardPrintLayoutsModel
    {
        public int iModuleId { get; set; }

        public int iLanguageId { get; set; }

        public int iTemplateId { get; set; }

        public string sName { get; set; }

        public string sLayout { get; set; }
    }
}
