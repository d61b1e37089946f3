using Focus.HRMS.DS.Common;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;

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
            builder.InitialCatalog = "Focus8" + sCompanyCode;
            return builder.ConnectionString;
        }

        public List<RowValue> GetRowValuesDirect(string sQuery, string sCompanyCode, ref string sError)
        {
            List<RowValue> rows = new List<RowValue>();
            try
            {
                using (SqlConnection connection = new SqlConnection(GetConnectionString(sCompanyCode)))
                using (SqlCommand command = new SqlCommand(sQuery, connection))
                {
                    connection.Open();
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            RowValue row = new RowValue();
                            for (int i = 0; i < reader.FieldCount; i++)
                                row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                            rows.Add(row);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
                rows.Clear();
            }
            return rows;
        }
    }
}
