namespace Focus.HRMS.DS
{
    /// <summary>
    /// A tax slab of an ETDS revision.
    /// </summary>
    public class Etds_SlabRatesDS
    {
        public int iSlabId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
