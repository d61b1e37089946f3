/*
 * Leave application request. It holds the employee, string dates, leave and payment type, half-day
 * flag, substitute, contact details, reason, resave flag and last working date. It also carries
 * leave-group and component maps from id to float amount, a leave count, a DateTime date and a
 * single component id.
 */
using Focus.Common.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Service;
using System;
using System.Collections.Generic;
using System.Web;

namespace HrmsApi.Models
{
    public class Leaves
    {
        public string EmpId { get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string LeaveType { get; set; }
        public string PaymentType{ get; set; }
        public string HalfDay { get; set; }
        public string SubstituteEmployee { get; set; }
        public string Address { get; set; }
        public string ReasonForLeave { get; set; }
        public string ContactNumber { get; set; }
        public bool ReSaveData { get; set; }
        public string Employeename { get; set; }
        public string LastWorkingDate { get; set; }
        public Dictionary<int, float> leaveGroup_details { get; set; }
        public float NoOfLeaves { get; set; }
        public DateTime Date { get; set; }
        public Dictionary<int, float> Components { get; set; }
        public int componentId { get; set; }
    }
}
