using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The pay frequencies found, or the one saved.
    /// </summary>
    public class PayFrequencyResponseMessage : ResponseMessage
    {
        public List<PayFrequencyDS> FrequencyList { get; set; }
    }
}
