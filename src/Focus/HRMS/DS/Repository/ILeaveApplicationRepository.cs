using System;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The lookups behind the leave application: each runs the SQL it is given on the logged-in company's database.
    /// </summary>
    public interface ILeaveApplicationRepository
    {
        /// <summary>
        /// The leave groups of the query's rows: Id the component (iComponentId), Value the leave group
        /// (iLeaveDetailsId), Value1 and Value2 whether it leaves weekly offs and public holidays out
        /// (iExcludeWeeklyOffs, iExcludePublicHolidays), Value3 the employee's pay group (iPayGroup), Value4 the
        /// joining day (dDateofJoining).
        /// </summary>
        List<ValueNamePair> GetLeaveGroupDetails(string sQuery);

        /// <summary>
        /// The components of the query's rows: Id iComponentId, Value sName.
        /// </summary>
        List<ValueNamePair> GetLeaveComponents(string sQuery);

        /// <summary>
        /// The employees of the query's rows: Item1 the id (Id), Item2 the name (Name), Item3 the last working
        /// day (LastWorkingDate).
        /// </summary>
        List<Tuple<string, string, string>> GetEmployeeData(string sQuery);

        /// <summary>
        /// The pay-frequency periods of the query's rows: Item1 the id (PayFrequencyPeriodId), Item2 the name
        /// (PeriodName), Item3 and Item4 the first and last day (FromDate, ToDate).
        /// </summary>
        List<Tuple<string, string, long, long>> GetPayFrequencyPeriods(string sQuery);
    }
}
