using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A rule: its conditions, with the gratuity slabs and rules they select.
    /// </summary>
    public class RulesDS
    {
        public int iRuleId { get; set; }

        public List<RulesConditionsDS> rulesConditionsList { get; set; }
    }
}
