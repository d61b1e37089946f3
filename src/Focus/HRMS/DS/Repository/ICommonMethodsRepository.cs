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

        /// <summary>
        /// Runs the query on the database of the logged-in company and returns the first value of its first row, null
        /// when there is none; on failure null, with sError holding the message.
        /// </summary>
        object GetSqlSingleValueResult(string sQuery, ref string sError);

        /// <summary>
        /// Runs a statement on the session company's database and returns the rows it changed; on failure 0,
        /// and sError holds the message.
        /// </summary>
        int GetQueryExecute(string sQuery, ref string sError);

        /// <summary>
        /// The query's rows on the session company's database as a List of Dictionary&lt;string, object&gt;
        /// (column to value); on failure sError holds the message and the failure is thrown on.
        /// </summary>
        object ExecuteToDictionary(string sQuery, ref string sError);

        /// <summary>
        /// Runs the query on the database of the company with the given code (null: the logged-in company's) and
        /// returns its rows; on failure the list is empty and sError holds the message.
        /// </summary>
        List<RowValue> GetSQLQueryRowsValueList(string sQuery, ref string sError, string sCompanyCode);
    }
}
