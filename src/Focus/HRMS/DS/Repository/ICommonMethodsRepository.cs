using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// Plain SQL access to the company databases.
    /// </summary>
    public interface ICommonMethodsRepository
    {
        /// <summary>
        /// Runs the query on the database of the company with the given code and returns its rows;
        /// on failure the list is empty and sError holds the message.
        /// </summary>
        List<RowValue> GetRowValuesDirect(string sQuery, string sCompanyCode, ref string sError);

        /// <summary>
        /// As GetRowValuesDirect, with the values of the query's parameters @p0, @p1 … (null for none).
        /// </summary>
        List<RowValue> GetRowValuesDirect(string sQuery, string sCompanyCode, out string sError, object[] values);

        /// <summary>
        /// Runs the query on the database of the logged-in session's company and returns its rows; on failure the
        /// list is empty and sError holds the message.
        /// </summary>
        List<RowValue> GetSQLQueryRowsValueList(string sQuery, ref string sError);
    }
}
