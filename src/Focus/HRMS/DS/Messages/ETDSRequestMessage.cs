namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for a revision (etdsDS.etds_DetailsDS.iEtdsDetailsId) of an ETDS system parameter (etdsDS.iTemplateId).
    /// </summary>
    public class ETDSRequestMessage : RequestMessage
    {
        public EtdsDS etdsDS { get; set; }
    }
}
