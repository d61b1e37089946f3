/*
 * Reads a shift's in and out times and derives its length, wrapping over midnight.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using System;
using System.Collections.Generic;

namespace Focus.HRMS.Service
{
    public class ShiftMastersService : IShiftMastersService
    {
        /// <summary>
        /// Returns the in and out times of each matching row as pairs; an unknown shift gives an
        /// empty list.
        /// </summary>
        public IList<long> GetShiftTimeDetails(int iShiftId)
        {
            List<long> times = new List<long>();
            foreach (RowValue row in CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select iTimeIn, iTimeOut from cPay_Shifts where iShiftId = @p0", iShiftId))
            {
                times.Add(Helper.GetIntValue(row["iTimeIn"]));
                times.Add(Helper.GetIntValue(row["iTimeOut"]));
            }
            return times;
        }

        /// <summary>
        /// The shift's length, past midnight when it ends before it starts; zero when there is no such shift.
        /// </summary>
        public TimeSpan GetShiftLength(int iShiftId)
        {
            IList<long> times = GetShiftTimeDetails(iShiftId);
            if (times.Count < 2)
                return TimeSpan.Zero;
            // A shift that ends before it starts gets a day added: 22:00 to 06:00 gives -16 hours,
            // plus 24, which is 8 hours. Equal times give zero, not a full day.
            TimeSpan length = FPayTime.IntToTime(times[1]) - FPayTime.IntToTime(times[0]);
            return length < TimeSpan.Zero ? length + TimeSpan.FromDays(1) : length;
        }
    }
}
