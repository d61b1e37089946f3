namespace Focus.HRMS.DS
{
    /// <summary>
    /// The details of a gratuity revision.
    /// </summary>
    public class SysPar_Gratuity_DetailsDS
    {
        public int iGratuityDetailId { get; set; }

        public int iTemplateId { get; set; }

        public int iComponentId { get; set; }

        public int dDateOfRevision { get; set; }

        public int dDateOfApplicable { get; set; }
    }
}
