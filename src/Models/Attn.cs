/*
 * Carries pay batch, group, period, document number and date-range values. Its one static lookup
 * forwards a pay group and date range to the import repository, resolved by name through Factory,
 * and returns that repository's id-to-name dictionary.
 */
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using System.Collections.Generic;

namespace HrmsApi.Models
{
    public class Attn
    {
        public int iPayBatchId { get; set; }
        public int iPayGroupId { get; set; }
        public int iPayPeriodId { get; set; }
        public string sDocNo { get; set; }
        public long dFromDate { get; set; }
        public long dToDate { get; set; }
        public string sFromDate { get; set; }
        public string sToDate { get; set; }


        /// <summary>
        /// Takes the to date before the from date, and the repository call keeps that order, so
        /// callers must pass them in this order.
        /// </summary>
        public static Dictionary<int, string> GetEmployeeListUsingPayGroup ( int iPayGroup ,long dToDate, long dFromDate,int iPayBatchId=0)
        {
            Dictionary<int, string> attend = new Dictionary<int, string>();
            attend = Factory.GetObject<IImportRepository>("ImportRepository").GetEmployeeListUsingPayGroup(iPayGroup, dToDate, dFromDate, iPayBatchId);
            return attend;      
        }
    }
}
