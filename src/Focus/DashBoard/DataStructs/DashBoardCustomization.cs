namespace Focus.DashBoard.DataStructs
{
    /// <summary>
    /// A dashlet placed on a dashboard.
    /// </summary>
    public class DashBoardCustomization
    {
        public int DashBoardId { get; set; }

        public string DashBoardName { get; set; }

        public int DashletId { get; set; }
    }
}
