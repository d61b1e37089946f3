using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// Writes imported swipes into stored swipe cards.
    /// </summary>
    public interface IImportRepository
    {
        /// <summary>
        /// For each card, writes its rows into the stored card their iSwipeCardId names: a row replaces the times,
        /// shift and tags of the stored row of the same employee, date in and date out, and is added when there is
        /// none. Returns the number of rows written.
        /// </summary>
        int UpdateAndInsertSwipecardDetails(List<SwipeCardDS> lstSwipeCards);

        /// <summary>
        /// The employees (id → name) of the pay group in their latest revision, of the pay batch when iPayBatchId is
        /// above 0, still working on dFromDate (no last working day, or one on or after it).
        /// </summary>
        Dictionary<int, string> GetEmployeeListUsingPayGroup(int iPayGroup, long dToDate, long dFromDate, int iPayBatchId);
    }
}
