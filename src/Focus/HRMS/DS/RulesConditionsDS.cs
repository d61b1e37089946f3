/*
 * Holds one condition of rule iRuleId: its field filter rows, the gratuity slabs it filters and
 * its GratuityRulesDS entries, each a list that starts out null.
 */
using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A condition of a rule.
    /// </summary>
    public class RulesConditionsDS
    {
        public int iRuleConditionId { get; set; }

        public int iRuleId { get; set; }

        public List<RulesConditionsDetailsDS> rulesConditionsDetailsDS { get; set; }

        public List<RulesEntityDS> RulesEntity { get; set; }

        public List<GratuityRulesDS> GratuityRulesDS { get; set; }
    }
}
