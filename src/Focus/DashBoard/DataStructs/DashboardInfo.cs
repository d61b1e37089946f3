namespace Focus.DashBoard.DataStructs
{
    /// <summary>
    /// A dashboard a user may open, and whether it is the one the user sees first.
    /// </summary>
    public class DashboardInfo
    {
        public int DashBoardId { get; set; }

        public string Name { get; set; }

        public bool bSetAsDefault { get; set; }
    }
}
