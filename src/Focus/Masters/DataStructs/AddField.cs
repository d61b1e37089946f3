namespace Focus.Masters.DataStructs
{
    /// <summary>
    /// An extra field to add to the masters of a type.
    /// </summary>
    public class AddField
    {
        public int MasterTypeId { get; set; }

        public FieldsDetails FieldsDetails { get; set; }
    }
}
