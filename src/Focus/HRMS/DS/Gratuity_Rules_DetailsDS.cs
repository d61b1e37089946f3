namespace Focus.HRMS.DS
{
    /// <summary>
    /// A detail of a gratuity rule.
    /// </summary>
    public class Gratuity_Rules_DetailsDS
    {
        public int iGratuityRuleDetailId { get; set; }

        public int iGratuityRuleId { get; set; }
    }
}
