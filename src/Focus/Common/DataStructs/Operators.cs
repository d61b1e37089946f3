namespace Focus.Common.DataStructs
{
    /// <summary>
    /// The comparison of a filter rule.
    /// </summary>
    public enum Operators
    {
        EqualTo = 1,
        NotEqualTo = 2,
        GreaterThan = 3,
        GreaterThanOrEqualTo = 4,
        LessThan = 5,
        LessThanOrEqualTo = 6,
    }
}
