namespace Focus.HRMS.DS
{
    /// <summary>
    /// The gratuity exemption of an ETDS revision.
    /// </summary>
    public class Etds_GratuityDS
    {
        public int iGratuityId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}
