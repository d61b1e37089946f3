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
    }
}
