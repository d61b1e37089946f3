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
        /// iFieldid), in date order, as cards of the pay group: iPayFrequencyPeriodId, dFromDate and dToDate, and
        /// strFromDate and strToDate formatted with sDateFormat (Helper.GetShortDateByFormat).
        /// </summary>
        List<SwipeCardDS> GetPayFreqlist_PayGroupId(int iFieldid, int iPayfrequencyid, string sDateFormat);
    }
}
