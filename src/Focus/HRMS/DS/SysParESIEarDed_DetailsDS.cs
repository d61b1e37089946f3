namespace Focus.HRMS.DS
{
    /// <summary>
    /// A component an employees' state insurance is reckoned on.
    /// </summary>
    public class SysParESIEarDed_DetailsDS
    {
        public int iESIEarDedId { get; set; }

        public int iESIDetailsId { get; set; }

        public int iComponentId { get; set; }
    }
}
