using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The shifts (cPay_Shifts).
    /// </summary>
    public interface IShiftMastersService
    {
        /// <summary>
        /// The shift's start and end times (FPayTime integers); empty when there is no such shift.
        /// </summary>
        IList<long> GetShiftTimeDetails(int iShiftId);
    }
}
