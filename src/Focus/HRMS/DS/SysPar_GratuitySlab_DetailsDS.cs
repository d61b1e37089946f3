namespace Focus.HRMS.DS
{
    /// <summary>
    /// A slab of a gratuity revision.
    /// </summary>
    public class SysPar_GratuitySlab_DetailsDS
    {
        public int iGratuitySlabId { get; set; }

        public int iGratuityDetailId { get; set; }

        public int iGratuityId { get; set; }

        public int iFilterId { get; set; }
    }
}
