namespace Focus.HRMS.DS
{
    /// <summary>
    /// The dates a field's filter rule can be set on, besides the fields of the masters.
    /// </summary>
    public enum FilterDateFields
    {
        CurrentDate = 1,
        TransactionDate = 2,
    }
}
