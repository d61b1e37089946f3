/*
 * Holds one swipe card header together with its list of swipe rows. The header's fields appear on
 * the view itself as properties that read and write straight through to the header object.
 */
using Focus.HRMS.DS;
using System.Collections.Generic;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A swipe card as the screens and the import handle it: its header is swipeCardDS, its rows the detail views.
    /// </summary>
    public class SwipeCardView
    {
        public SwipeCardView()
        {
            // Creating the header here keeps the pass-through properties below usable on a new
            // view. Each get and set dereferences swipeCardDS, so assigning null to it makes every
            // one of them throw.
            swipeCardDS = new SwipeCardDS();
            SwipeCard_DetailsViewList = new List<SwipeCard_DetailsView>();
        }

        public SwipeCardDS swipeCardDS { get; set; }
        public List<SwipeCard_DetailsView> SwipeCard_DetailsViewList { get; set; }
        public bool IsValidate { get; set; }

        public int iTransId { get { return swipeCardDS.iTransId; } set { swipeCardDS.iTransId = value; } }
        public string sDocNo { get { return swipeCardDS.sDocNo; } set { swipeCardDS.sDocNo = value; } }
        public int iSwipeType { get { return swipeCardDS.iSwipeType; } set { swipeCardDS.iSwipeType = value; } }
        public int iEmpId { get { return swipeCardDS.iEmpId; } set { swipeCardDS.iEmpId = value; } }
        public int iPayCode { get { return swipeCardDS.iPayCode; } set { swipeCardDS.iPayCode = value; } }
        public int iPayFrequencyPeriodId { get { return swipeCardDS.iPayFrequencyPeriodId; } set { swipeCardDS.iPayFrequencyPeriodId = value; } }
        public long dFromDate { get { return swipeCardDS.dFromDate; } set { swipeCardDS.dFromDate = value; } }
        public long dToDate { get { return swipeCardDS.dToDate; } set { swipeCardDS.dToDate = value; } }
    }
}
