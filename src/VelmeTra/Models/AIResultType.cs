namespace VelmeTra.Models
{
    /// <summary>
    /// How the ERP server shows an AIResult: a plain answer, document references, one value, rows of text
    /// (two layouts), or rows of text with a graph.
    /// </summary>
    public enum AIResultType
    {
        None = 0,
        QuestionResult = 1,
        SingleDocRefs = 2,
        SingleValueResult = 3,
        MultipleRowsTextResult = 4,
        MultipleRowsTextResult2 = 5,
        MultipleRowsTextGraph = 6
    }
}
