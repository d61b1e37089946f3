namespace Focus.Security.DataStructs
{
    /// <summary>
    /// The tree of a master type that a role sees its masters in.
    /// </summary>
    public class MastersTreesType
    {
        public int MasterTypeId { get; set; }

        public int TreeId { get; set; }
    }
}
