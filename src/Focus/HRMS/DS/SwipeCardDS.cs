using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A swipe card (tPay_SwipeCard) with its detail rows.
    /// </summary>
    public class SwipeCardDS
    {
        public int iTransId { get; set; }
        public string sDocNo { get; set; }
        /// <summary>
        /// The time-card entry type the card was made under (SwipeCardModel.TimecardEntryType).
        /// </summary>
        public int iSwipeType { get; set; }
        public int iEmpId { get; set; }
        /// <summary>
        /// The pay group.
        /// </summary>
        public int iPayCode { get; set; }
        public int iPayFrequencyPeriodId { get; set; }
        public long dFromDate { get; set; }
        public long dToDate { get; set; }
        public List<SwipeCard_DetailsDS> swipeCardDetailsList { get; set; }

        /// <summary>
        /// The card's first day, as the timesheet sends it (dFromDate).
        /// </summary>
        public long dDateIn { get; set; }

        /// <summary>
        /// The first and last day as text, day-month-year ("dd-MM-yyyy").
        /// </summary>
        public string strFromDate { get; set; }
        public string strToDate { get; set; }

        /// <summary>
        /// The payroll tags the rows' tags stand for, by position.
        /// </summary>
        public List<TagDetailsDS> TagsList { get; set; }
    }
}
