namespace Focus.HRMS.DS
{
    /// <summary>
    /// A leave application of an employee (tPay_LeaveApplication).
    /// </summary>
    public class LeaveApplicationDS
    {
        public long dFromDate { get; set; }
        public long dToDate { get; set; }
        /// <summary>
        /// The days of leave; below 1 for part of a day.
        /// </summary>
        public float fDuration { get; set; }
        /// <summary>
        /// Which ends of the leave are half days: 1 the last day, 2 the first day, 3 both.
        /// </summary>
        public int iHalfDay { get; set; }

        /// <summary>
        /// The saved application; 0 for a new one.
        /// </summary>
        public int iTransId { get; set; }
        public string sDocNo { get; set; }
        public int iEmpId { get; set; }
        /// <summary>
        /// The date of the application.
        /// </summary>
        public long dDate { get; set; }
        /// <summary>
        /// The leave component (cPay_Components, type 5).
        /// </summary>
        public int iLeaveType { get; set; }
        /// <summary>
        /// The leave group the application falls under (cPay_Leave_Details.iLeaveDetailsId).
        /// </summary>
        public int iLeaveGroupType { get; set; }
        public int iPaymentType { get; set; }
        public string sContactNumber { get; set; }
        /// <summary>
        /// The employee standing in for the applicant; 0 for none.
        /// </summary>
        public int iSubEmployee { get; set; }
        public string sAddress { get; set; }
        public string sReasonForLeave { get; set; }
        /// <summary>
        /// Whether the application came from the spreadsheet import.
        /// </summary>
        public bool bIsExcelPlugIn { get; set; }

        /// <summary>
        /// 1 when the leave group is annual leave (ILeaveApplicationService.GetLOPGroupLeaves).
        /// </summary>
        public int iIsAnnualLeave { get; set; }

        /// <summary>
        /// The days of the leave group the employee can still take.
        /// </summary>
        public float fBalance { get; set; }
    }
}
