using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// One swipe of a swipe card (tPay_SwipeCard_Details): the employee's time in and out under a shift, with its tags.
    /// </summary>
    public class SwipeCard_DetailsDS
    {
        public int iBodyId { get; set; }
        public int iSwipeCardId { get; set; }
        public int iEmpId { get; set; }
        public int iShiftId { get; set; }
        public long dDateIn { get; set; }
        public long dTimeIn { get; set; }
        public long dDateOut { get; set; }
        public long dTimeOut { get; set; }
        public List<string> iTagList { get; set; }

        /// <summary>
        /// The employee's code.
        /// </summary>
        public string sEmpId { get; set; }

        /// <summary>
        /// The card the row belongs to.
        /// </summary>
        public int iTransId { get; set; }

        /// <summary>
        /// The row's attendance status (cPay_AttendanceStatus), 0 for none.
        /// </summary>
        public int iHiddenStatus { get; set; }

        /// <summary>
        /// The leave group the day is taken from, when it is a leave day.
        /// </summary>
        public string sLeaveGroupName { get; set; }

        /// <summary>
        /// The dates in and out as text, day-month-year ("dd-MM-yyyy"), and the times in and out.
        /// </summary>
        public string strFromDate { get; set; }
        public string strToDate { get; set; }
        public string sTimeIn { get; set; }
        public string sTimeOut { get; set; }

        /// <summary>
        /// The row's values of daily-input components: component id → value.
        /// </summary>
        public Dictionary<int, decimal> DailyInputs { get; set; }
    }
}
