/*
 * Carries the field id, pay frequency id and date format that GetPayFreqlist_PayGroupId takes,
 * with no behavior of its own.
 */
using System.Web;

namespace HrmsApi.Models
{
    public class PayFrequency_TimSheet
    {
        public int iFieldid
        {
            get;
            set;
        }
        public int iPayFrequencyid
        {
            get;
            set;
        }
        public string sDateFormat
        {
            get;
            set;
        }
    }
}
