using System;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The employees' shifts by day (tPay_ShiftDailyAssignment_Details).
    /// </summary>
    public interface IShiftDailyAssignment_DetailsRepository
    {
        /// <summary>
        /// The shifts of the employees from dFromDate through dToDate, by employee and in date order: the day in, the
        /// day out, the shift and, when iAutomaticDurationFlag is 1, the shift's length in minutes (else 0).
        /// </summary>
        Dictionary<int, List<Tuple<long, long, int, long>>> GetMultipleEmployeesShiftAssignList(List<int> lstEmpIds, long dFromDate, long dToDate, int iAutomaticDurationFlag);
    }
}
