using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The daily-input templates found and their components.
    /// </summary>
    public class DailyInputResMsg : ResponseMessage
    {
        public List<DailyInputDS> lstDailyInputDS { get; set; }

        public List<DailyInput_DetailsDS> lstDailyInput_DetailsDS { get; set; }
    }
}
