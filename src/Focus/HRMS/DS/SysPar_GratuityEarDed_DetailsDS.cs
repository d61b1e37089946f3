namespace Focus.HRMS.DS
{
    /// <summary>
    /// A component a gratuity is reckoned on.
    /// </summary>
    public class SysPar_GratuityEarDed_DetailsDS
    {
        public int iGratuityEarDedId { get; set; }

        public int iGratuityDetailId { get; set; }

        public int iComponentID { get; set; }
    }
}
