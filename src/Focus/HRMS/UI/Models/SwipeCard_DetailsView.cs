using System.Collections.Generic;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A swipe row of a swipe card as the screens and the import handle it. iEmpId is the employee id, or
    /// "code|id" as SwipeCardModel.FindBy loads it.
    /// </summary>
    public class SwipeCard_DetailsView
    {
        public int iBodyId { get; set; }
        public int iSwipeCardId { get; set; }
        public string iEmpId { get; set; }
        public int iShiftId { get; set; }
        public long dDateIn { get; set; }
        public long dTimeIn { get; set; }
        public long dDateOut { get; set; }
        public long dTimeOut { get; set; }
        public string iSwipeCodeId { get; set; }
        public List<string> iTagList { get; set; }
        /// <summary>
        /// Whether the import accepted the row; only accepted rows are saved.
        /// </summary>
        public bool isImportValidate { get; set; }

        /// <summary>
        /// The card of the row.
        /// </summary>
        public int iTransId { get; set; }

        /// <summary>
        /// The row's attendance status (cPay_AttendanceStatus), 0 for none.
        /// </summary>
        public int iHiddenStatus { get; set; }

        public string sLeaveGroupName { get; set; }

        /// <summary>
        /// The row's values of daily-input components: component id → value.
        /// </summary>
        public Dictionary<int, decimal> DailyInputs { get; set; }
    }
}
