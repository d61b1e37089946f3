/*
 * Finds pay frequency periods for the session's company: GetPayFrequencyID reads the period
 * covering a date from cuPay_PayFrequencyPeriod_Details, and GetPayFrequencyPeriod passes a period
 * id on to PayFrequencyModel.GetPayFrequencyDates.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.UI.Models;
using System.Collections.Generic;

namespace Focus.HRMS.Repository
{
    public class PayFrequency_PeriodRepository : IPayFrequency_PeriodRepository
    {
        public List<int> GetPayFrequencyID(int iPayFrequencyId, long dDate)
        {
            List<int> period = new List<int>();
            // If periods overlap on dDate, top 1 with order by dFromDate keeps the one that starts
            // earliest.
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"select top 1 iPayFrequencyPeriodId, dFromDate, dToDate from cuPay_PayFrequencyPeriod_Details
                  where iPayFrequencyId = @p0 and dFromDate <= @p1 and dToDate >= @p1 order by dFromDate", iPayFrequencyId, dDate);
            // When no period covers dDate the list stays empty; otherwise it holds the id, the
            // from date and the to date, in that order.
            if (rows.Count > 0)
            {
                period.Add(Helper.GetIntValue(rows[0]["iPayFrequencyPeriodId"]));
                period.Add(Helper.GetIntValue(rows[0]["dFromDate"]));
                period.Add(Helper.GetIntValue(rows[0]["dToDate"]));
            }
            return period;
        }

        public List<int> GetPayFrequencyPeriod(int iPayFrequencyPeriodId)
        {
            return new PayFrequencyModel().GetPayFrequencyDates(iPayFrequencyPeriodId);
        }
    }
}
