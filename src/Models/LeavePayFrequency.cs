/*
 * Pay frequency period with its id, name and from and to dates, all as strings.
 */
using System.Web;

namespace HrmsApi.Models
{
    public class LeavePayFrequency
    {
        public string PayFrequencyPeriodId { get; set; }
        public string PeriodName { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
    }
}
