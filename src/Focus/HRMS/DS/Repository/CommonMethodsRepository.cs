/*
 * Runs SQL on a per-company SQL Server database. GetConnectionString points the configured
 * DefaultConnection at the company's catalogue, and Query opens a fresh connection per call, binds
 * positional values and reads each row into a RowValue keyed by column name. The instance methods
 * wrap Query or ExecuteNonQuery. Most turn an exception into a logged error message and an empty
 * or zero result, while ExecuteToDictionary rethrows. When no company is given, they take it from
 * Helper: the row readers use LoginCompanyCode, while GetQueryExecute and ExecuteToDictionary use
 * GetCompanyCode.
 */
using Focus.HRMS.DS.Common;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// ICommonMethodsRepository on SQL Server; each company has its own database, Focus8 followed by its code.
    /// </summary>
    public class CommonMethodsRepository : ICommonMethodsRepository
    {
        /// <summary>
        /// The connection string DefaultConnection with its catalogue set to the company's database.
        /// </summary>
        public static string GetConnectionString(string sCompanyCode)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString);
            // Only the catalogue changes; server and credentials stay as configured. Company code
            // 020 gives catalogue Focus8020.
            builder.InitialCatalog = "Focus8" + sCompanyCode;
            return builder.ConnectionString;
        }

        /// <summary>
        /// Runs SQL on the database of the company with the given code, the values as @p0, @p1 …, and returns the rows
        /// of its last result.
        /// </summary>
        public static List<RowValue> Query(string sCompanyCode, string sQuery, params object[] values)
        {
            List<RowValue> rows = new List<RowValue>();
            using (SqlConnection connection = new SqlConnection(GetConnectionString(sCompanyCode)))
            using (SqlCommand command = new SqlCommand(sQuery, connection))
            {
                // Values bind by position, values[0] as @p0 and values[1] as @p1; a null is sent
                // as DBNull so the parameter still exists.
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                connection.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    do
                    {
                        // Cleared at the start of each result set, so only the last one's rows are
                        // returned; a batch of two SELECTs yields just the second's rows.
                        rows.Clear();
                        while (reader.Read())
                        {
                            RowValue row = new RowValue();
                            for (int i = 0; i < reader.FieldCount; i++)
                                row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                            rows.Add(row);
                        }
                    } while (reader.NextResult());
                }
            }
            return rows;
        }

        /// <summary>
        /// On success sError is left as the caller passed it; on failure it holds the message and
        /// the list is empty, so an empty list alone does not show which happened.
        /// </summary>
        public List<RowValue> GetRowValuesDirect(string sQuery, string sCompanyCode, ref string sError)
        {
            try
            {
                return Query(sCompanyCode, sQuery);
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
                return new List<RowValue>();
            }
        }

        public List<RowValue> GetSQLQueryRowsValueList(string sQuery, ref string sError)
        {
            return GetRowValuesDirect(sQuery, Helper.LoginCompanyCode, ref sError);
        }

        public object GetSqlSingleValueResult(string sQuery, ref string sError)
        {
            List<RowValue> rows = GetSQLQueryRowsValueList(sQuery, ref sError);
            // Gives null both for no rows and for a failed query; check sError to tell them apart.
            return rows.Count == 0 ? null : rows[0].Values.First();
        }

        /// <summary>
        /// Returns ExecuteNonQuery's count of affected rows, which ADO.NET reports as -1 for
        /// statements that affect none. A failure also returns 0, so 0 does not prove failure; read
        /// sError.
        /// </summary>
        public int GetQueryExecute(string sQuery, ref string sError)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(GetConnectionString(Helper.GetCompanyCode)))
                using (SqlCommand command = new SqlCommand(sQuery, connection))
                {
                    connection.Open();
                    return command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
                return 0;
            }
        }

        public object ExecuteToDictionary(string sQuery, ref string sError)
        {
            try
            {
                // Each row is copied into a plain Dictionary, so the object returned is a
                // List<Dictionary<string, object>>.
                return Query(Helper.GetCompanyCode, sQuery).Select(row => new Dictionary<string, object>(row)).ToList();
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                // Records the message, then rethrows without logging, so the caller still sees the
                // exception.
                throw;
            }
        }

        public List<RowValue> GetRowValuesDirect(string sQuery, string sCompanyCode, out string sError, object[] values)
        {
            // Reset first, so an empty sError afterwards means the query ran.
            sError = string.Empty;
            try
            {
                // A null array becomes an empty one, so no parameters are bound instead of Query
                // failing on values.Length.
                return Query(sCompanyCode, sQuery, values ?? new object[0]);
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
                return new List<RowValue>();
            }
        }

        public List<RowValue> GetSQLQueryRowsValueList(string sQuery, ref string sError, string sCompanyCode)
        {
            // A null company code falls back to the login company.
            return GetRowValuesDirect(sQuery, sCompanyCode ?? Helper.LoginCompanyCode, ref sError);
        }
    }
}
