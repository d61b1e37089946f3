namespace Focus.HRMS.DS
{
    /// <summary>
    /// A component a professional tax is reckoned on.
    /// </summary>
    public class SysPar_PTEarDed_DetailsDS
    {
        public int iPTEarDedId { get; set; }

        public int iPTDetailsId { get; set; }

        public int iComponentId { get; set; }
    }
}
