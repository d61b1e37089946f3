using Focus.HRMS.DS.Messages;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The checks of swipe days against leaves and the calendar.
    /// </summary>
    public interface ISwipeCardService
    {
        /// <summary>
        /// Whether the leave application covers the day.
        /// </summary>
        bool IsLeave(LeaveApplicationDS leave, long dDate, int iLeaveTypeId);

        bool IsPublicHoliday(List<long> lstHolidays, long dDate);

        bool IsWeeklyOff(List<long> lstWeeklyOffs, long dDate);

        bool IsOptionalHoliday(List<long> lstOptionalHolidays, long dDate);

        /// <summary>
        /// Saves the card and its rows (a new card when iTransId is 0; a stored card keeps only the rows given), with
        /// the rows' attendance status, leave group and daily inputs; answers a SwipeCardResponseMessage.
        /// </summary>
        IResponseMessage Save(SwipeCardRequestMessage request);

        /// <summary>
        /// The CTC-matrix shift (cPay_CtcMatrix) whose every tag condition the tag values (ID the ERP module, Value the
        /// tag's value) meet, among those with a revision on or before iToDate; tags not given are the employee's own
        /// at iToDate. 0 when none does.
        /// </summary>
        int getShiftFromCTCMatrix(int iEmpId, List<IdValuePair<string>> lstTagValues, long iToDate);

        /// <summary>
        /// The shifts of each CTC-matrix shift (cPay_CtcMatrixShift) in its latest revision on or before dToDate.
        /// </summary>
        Dictionary<int, List<int>> GetCtcMatrixShiftmaster(long dToDate);

        /// <summary>
        /// Saves one row of the card iSwipeCardId (iTransId when it is 0): updates the card's row iBodyId, or adds a
        /// row when iBodyId is 0, with its tags, attendance status, leave group and daily inputs; answers the row's
        /// iBodyId, or 0 when the card or the row is not there.
        /// </summary>
        int SaveSwipeCardDetailsRow(SwipeCard_DetailsDS swipeCard_DetailsDS);

        /// <summary>
        /// Deletes the row iBodyId with its tags and daily inputs; answers the rows deleted (0 or 1).
        /// </summary>
        int DeleteSwipeCardDetailsRow(SwipeCard_DetailsDS swipeCard_DetailsDS);
    }
}
