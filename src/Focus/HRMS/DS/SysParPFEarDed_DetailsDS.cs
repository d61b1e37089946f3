namespace Focus.HRMS.DS
{
    /// <summary>
    /// A component a provident fund is reckoned on.
    /// </summary>
    public class SysParPFEarDed_DetailsDS
    {
        public int iPFEarDedId { get; set; }

        public int iPFDetailsId { get; set; }

        public int iComponentId { get; set; }
    }
}
