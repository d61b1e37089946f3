namespace Focus.Security.DataStructs
{
    /// <summary>
    /// A master that a role is restricted to: a role with masters of a type may see only those of that type.
    /// </summary>
    public class MasterPermission
    {
        public int MasterTypeId { get; set; }

        public int MasterId { get; set; }
    }
}
