namespace Focus.DashBoard.DataStructs
{
    /// <summary>
    /// A dashlet's definition: its chart type and the query of its data, whose first column is the x axis and
    /// whose other columns are the series (the query may use @p0, the user's id).
    /// </summary>
    public class Dashlets
    {
        public int DashletId { get; set; }

        public int ModuleId { get; set; }

        public int DashletType { get; set; }

        public string Query { get; set; }
    }
}
