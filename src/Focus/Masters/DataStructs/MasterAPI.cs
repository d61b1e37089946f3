namespace Focus.Masters.DataStructs
{
    /// <summary>
    /// A master record as the API gives it: its header data in a language.
    /// </summary>
    public class MasterAPI
    {
        public HeaderTables HeaderData { get; set; }

        public int LanguageId { get; set; }
    }
}
