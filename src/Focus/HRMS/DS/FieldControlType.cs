namespace Focus.HRMS.DS
{
    /// <summary>
    /// The data types of fields (iDataTypeId) that hold no value of their own to show.
    /// </summary>
    public enum FieldControlType
    {
        DataGrid = 20,
        Button = 21
    }
}
