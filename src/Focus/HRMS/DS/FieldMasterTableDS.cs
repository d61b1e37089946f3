namespace Focus.HRMS.DS
{
    /// <summary>
    /// A filter rule of a field that takes its values from a master: which master records it offers.
    /// </summary>
    public class FieldMasterTableDS
    {
        public int iConjunction { get; set; }

        /// <summary>
        /// The field (or FilterDateFields date) the rule filters on.
        /// </summary>
        public int iFilterOnColumn { get; set; }

        public string sFilterOnColumnName { get; set; }

        public int iOperator { get; set; }

        /// <summary>
        /// What sFilterField holds: a value, or the id of a master (CompareWith).
        /// </summary>
        public int iCompareWith { get; set; }

        public string sFilterField { get; set; }
    }
}
