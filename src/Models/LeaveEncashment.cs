/*
 * Leave encashment request for one employee. It holds the date, payment type and month, leave
 * type, and the total, used, balance and encashed leave counts as floats. It also carries a
 * document number and a details-view map.
 */
using System.Collections.Generic;
using System.Web;

namespace HrmsApi.Models
{
    public class LeaveEncashment
    {
        public string EmpId { get; set; }
        public string Date { set; get; }
        public string PaymentType { set; get; }
        public string LeaveType { get; set; }
        public float fTotalLeaves { set; get; }
        public float fUsed { get; set; }
        public float fBalance { get; set; }
        public float fEncash { set; get; }
        public string sDocNo { set; get; }
        public int PaymentMonth { set; get; }
        public Dictionary<int, string> dictLeaveEncash_DetailsView { set; get; }




    }
}
