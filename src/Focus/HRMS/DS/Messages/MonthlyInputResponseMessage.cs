using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The monthly-input templates and their components, or the component asked for.
    /// </summary>
    public class MonthlyInputResponseMessage : ResponseMessage
    {
        public List<MonthlyInputDS> monthlyInputList { get; set; }

        public List<MonthlyInput_DetailsDS> monthlyInputDetailsList { get; set; }

        public MonthlyInputDS monthlyInputDS { get; set; }
    }
}
