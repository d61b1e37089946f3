using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The rows of the swipe cards.
    /// </summary>
    public interface ISwipeCard_DetailsRepository
    {
        /// <summary>
        /// The attendance statuses a row can take (cPay_AttendanceStatus): id → name.
        /// </summary>
        Dictionary<string, string> GetAttendanceStatusTypes();
    }
}
