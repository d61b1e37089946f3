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
    }
}
