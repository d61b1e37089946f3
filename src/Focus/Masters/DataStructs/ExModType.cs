namespace Focus.Masters.DataStructs
{
    /// <summary>
    /// What a change of an extra field changes: its definition (default value and captions), or its captions only.
    /// </summary>
    public enum ExModType
    {
        Definition = 0,
        Captions = 1,
    }
}
