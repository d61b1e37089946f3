namespace Focus.HRMS.DS
{
    /// <summary>
    /// A slab of a professional tax.
    /// </summary>
    public class PTSlabDetailsDS
    {
        public int iPTSlabId { get; set; }

        public int iPTDetailsId { get; set; }
    }
}
