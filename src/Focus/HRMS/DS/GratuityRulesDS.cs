using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A gratuity rule of a rule condition.
    /// </summary>
    public class GratuityRulesDS
    {
        public int iGratuityRuleId { get; set; }

        public int iGratuityDetailId { get; set; }

        public int iRulesConditionId { get; set; }

        public List<Gratuity_Rules_DetailsDS> Gratuity_Rules_DetailsDS { get; set; }
    }
}
