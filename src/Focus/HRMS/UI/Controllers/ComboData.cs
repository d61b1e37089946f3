namespace Focus.HRMS.UI.Controllers
{
    /// <summary>
    /// What a combo list is asked for: the master (moduleid), the search key, the parent and a condition.
    /// </summary>
    public class ComboData
    {
        public int moduleid { get; set; }

        public string searchkey { get; set; }

        public int parentid { get; set; }

        public string cond { get; set; }

        public string selecttype { get; set; }
    }
}
