namespace Focus.HRMS.DS
{
    /// <summary>
    /// The numbering of a field whose values count up: a prefix and the number the count starts at.
    /// </summary>
    public class ModuleFieldsIncrementDS
    {
        public int iFieldId { get; set; }

        public string sPrefix { get; set; }

        public int iStartNumber { get; set; }
    }
}
