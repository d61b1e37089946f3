using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The periods of the pay frequencies.
    /// </summary>
    public interface IPayFrequency_PeriodRepository
    {
        /// <summary>
        /// The period of the pay frequency that holds the day: its id, first day and last day; empty when there is
        /// none.
        /// </summary>
        List<int> GetPayFrequencyID(int iPayFrequencyId, long dDate);

        /// <summary>
        /// The first and last day of the period; empty when there is no such period.
        /// </summary>
        List<int> GetPayFrequencyPeriod(int iPayFrequencyPeriodId);
    }
}
