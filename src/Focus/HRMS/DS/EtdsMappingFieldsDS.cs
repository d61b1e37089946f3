namespace Focus.HRMS.DS
{
    /// <summary>
    /// A component mapped to a field of an ETDS revision; the field is a list-master entry (iEtdsFieldId).
    /// </summary>
    public class EtdsMappingFieldsDS
    {
        public int iMappingId { get; set; }

        public int iEtdsDetailsId { get; set; }

        public int iEtdsFieldId { get; set; }

        public string sEtdsFieldName { get; set; }

        public int iComponentId { get; set; }

        public string sComponentName { get; set; }
    }
}
