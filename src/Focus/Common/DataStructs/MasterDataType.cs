namespace Focus.Common.DataStructs
{
    /// <summary>
    /// The data type of a field; the values are the field data-type ids of the database.
    /// </summary>
    public enum MasterDataType
    {
        Text = 0,
        Combo = 1,
        MultiSelect = 2,
        Date = 4,
        DateCalendar = 6,
        Currency = 8,
        Decimal = 9,
        Numeric = 12,
        Time = 14
    }
}
