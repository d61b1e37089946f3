namespace Focus.HRMS.DS
{
    /// <summary>
    /// A list screen that can be customised.
    /// </summary>
    public class CutomizationScreen
    {
        public string sScreenName { get; set; }

        public int iScreenId { get; set; }

        public int iScreenType { get; set; }

        public int iAppid { get; set; }

        public string Url { get; set; }
    }
}
