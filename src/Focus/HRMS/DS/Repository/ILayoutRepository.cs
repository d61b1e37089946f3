using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The lists the screens' layouts offer.
    /// </summary>
    public interface ILayoutRepository
    {
        /// <summary>
        /// The periods of the pay frequency iPayfrequencyid (0: the one of the latest revision of the pay group
        /// iPayGroupId), in date order, as cards of the pay group: iPayFrequencyPeriodId, dFromDate and dToDate, and
        /// strFromDate and strToDate formatted with sDateFormat (Helper.GetShortDateByFormat).
        /// </summary>
        List<SwipeCardDS> GetPayFreqlist_PayGroupId(int iPayGroupId, int iPayfrequencyid, string sDateFormat);

        /// <summary>
        /// The periods as GetPayFreqlist_PayGroupId chooses them: Item1 the period (iPayFrequencyPeriodId), Item2 its
        /// name, Item3 and Item4 its first and last day (int dates).
        /// </summary>
        List<System.Tuple<string, string, string, string>> PayFreqlist_PayGroupId(int iPayGroupId, int iPayfrequencyid);

        /// <summary>
        /// The leave groups of the employee's leave template at iDate: ID the group (cPay_Leave_Details.iLeaveDetailsId),
        /// Name its leave component, Tag the days of it the employee has left.
        /// </summary>
        List<Focus.Common.DataStructs.IdNamePair> GetLeaveGroupsInTimeCard(string empId, long iDate);

        /// <summary>
        /// 1 when a leave application of the employee (Value) covers a day from Value2 to Value3 (int dates; Value3 0
        /// for Value2 alone), else 0.
        /// </summary>
        int GetLeavePendingStatus(ValueNamePair request);

        /// <summary>
        /// The swipe cards (tPay_SwipeCard, headers only) in the order they were made, their first and last day also as
        /// "dd-MM-yyyy".
        /// </summary>
        List<SwipeCardDS> GetTimeCardListDetails();
    }
}
