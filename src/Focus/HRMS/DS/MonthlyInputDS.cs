/*
 * Holds a monthly-input template's id, name, description and default flag, with its components
 * either as a list or as a single component.
 */
using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A monthly-input template (cPay_Templates) with its components.
    /// </summary>
    public class MonthlyInputDS
    {
        public int iTemplateID { get; set; }

        public bool IsDefault { get; set; }

        public string sName { get; set; }

        public string sDescription { get; set; }

        public List<MonthlyInput_DetailsDS> monthlyInput_DetailsDSList { get; set; }

        /// <summary>
        /// A single component beside the list, for an answer that concerns one component only.
        /// </summary>
        public MonthlyInput_DetailsDS monthlyInput_DetailsDS { get; set; }
    }
}
