using System.Collections.Generic;
using System.Linq;
using System.Web;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.Masters.DataStructs;
using Focus.Masters.BL;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using Focus.Transactions.DataStructs;
using Focus.HRMS.DS.Request;
using Focus.HRMS.DS.Messages;
using Focus.Common.DataStructs;
using HrmsApi.Models;


namespace HrmsApi.Models
{
    public class PayFrequencypd
    {
        public string sPeriodName { get; set; }
        public int dToDate { get; set; }

        /// <summary>
        /// Keys are dFromDate read as int, one entry a start date: of two periods with the same start
        /// date but different names, the name read last is kept. An empty result gives an empty dictionary.
        /// </summary>
        public static Dictionary<int, string> GetPayFrequencyPeriod() {
            Dictionary<int, string> PayFrequencyperiod = new Dictionary<int, string>();
            MasterGeneration masterGen = new MasterGeneration(Helper.GetCompanyID);
            string sQuery = string.Empty;
            sQuery =string.Format("select  distinct dFromDate,sPeriodName from cuPay_PayFrequencyPeriod_Details");
            string sMsg = string.Empty;
            List<RowValue> lstRowValues = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository").GetSQLQueryRowsValueList(sQuery, ref sMsg);
            if (lstRowValues.Count > 0)
            {
                lstRowValues.ForEach(p => {
                   
                        // DISTINCT applies to the pair, not to dFromDate alone, so a repeated
                        // start date replaces the name set before.
                        PayFrequencyperiod[Helper.GetIntValue(p["dFromDate"])] =
                                                        Helper.GetStringValue(p["sPeriodName"])
                                                        
                                                        ; 
                });
            }
            return PayFrequencyperiod;
        }
    }
}
