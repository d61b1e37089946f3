namespace Focus.HRMS.DS
{
    /// <summary>
    /// A filter rule of a field as the form shows it: each code as text.
    /// </summary>
    public class RulesConditionsDetailsDS
    {
        public string iConjunction { get; set; }

        public string iFieldId { get; set; }

        public string sFieldName { get; set; }

        public string iOperatorId { get; set; }

        public string iCompareWith { get; set; }

        public string sValue { get; set; }

        public int iRuleConditionDetId { get; set; }

        public int iRuleConditionId { get; set; }
    }
}
