using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A revision of a pay frequency (cPay_PayFrequency_Details) with its periods.
    /// </summary>
    public class PayFrequency_DetailsDS : EntityBase
    {
        public int iPayFrequencyDetailsId { get; set; }

        public int iPayFrequencyID { get; set; }

        public int dDateofApplicable { get; set; }

        public int dDateofRevision { get; set; }

        /// <summary>
        /// The days the frequency counts in a month (CalendarStaticDays).
        /// </summary>
        public int iFrequencies { get; set; }

        public List<PayFrequency_PeriodDS> payFrequency_PeriodList { get; set; }
    }
}
