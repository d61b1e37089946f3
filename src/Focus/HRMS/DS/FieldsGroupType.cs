namespace Focus.HRMS.DS
{
    /// <summary>
    /// The two kinds of field groups of a module: groups of header fields and groups of body (grid) fields.
    /// </summary>
    public enum FieldsGroupType
    {
        Header = 0,
        Body = 1,
    }
}
