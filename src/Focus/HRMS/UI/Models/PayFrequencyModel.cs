using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The periods of the pay frequencies.
    /// </summary>
    public class PayFrequencyModel
    {
        /// <summary>
        /// The first and last day of the pay frequency period; empty when there is no such period.
        /// </summary>
        public List<int> GetPayFrequencyDates(int iPayFrequencyPeriodId)
        {
            List<int> dates = new List<int>();
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select dFromDate, dToDate from cuPay_PayFrequencyPeriod_Details where iPayFrequencyPeriodId = @p0", iPayFrequencyPeriodId);
            if (rows.Count > 0)
            {
                dates.Add(Helper.GetIntValue(rows[0]["dFromDate"]));
                dates.Add(Helper.GetIntValue(rows[0]["dToDate"]));
            }
            return dates;
        }
    }
}
