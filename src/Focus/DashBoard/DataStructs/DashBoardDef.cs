namespace Focus.DashBoard.DataStructs
{
    /// <summary>
    /// A dashboard's definition.
    /// </summary>
    public class DashBoardDef
    {
        public int DashBoardId { get; set; }

        public string Name { get; set; }
    }
}
