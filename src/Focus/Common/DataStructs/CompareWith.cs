namespace Focus.Common.DataStructs
{
    /// <summary>
    /// What a filter rule compares with: a value, or a master record (its id).
    /// </summary>
    public enum CompareWith
    {
        Value = 1,
        Master = 2,
    }
}
