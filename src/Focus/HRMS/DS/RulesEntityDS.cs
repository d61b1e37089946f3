namespace Focus.HRMS.DS
{
    /// <summary>
    /// A gratuity slab a rule condition filters.
    /// </summary>
    public class RulesEntityDS
    {
        public int iFilterConditionsId { get; set; }

        public int iGratuitySlabId { get; set; }

        public int iGratuityId { get; set; }

        public int iFilterId { get; set; }

        /// <summary>
        /// "text|value".
        /// </summary>
        public string sOperator { get; set; }
    }
}
