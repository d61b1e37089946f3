using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A daily-input template (cPay_Templates) with its components.
    /// </summary>
    public class DailyInputDS
    {
        public int iTemplateID { get; set; }

        public bool IsDefault { get; set; }

        public string sName { get; set; }

        public List<DailyInput_DetailsDS> list_dailyInput_DetailsDS { get; set; }
    }
}
