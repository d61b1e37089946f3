/*
 * Runs a dashlet's stored SQL against the company's database with the user's id bound as @p0 and
 * turns the rows into chart data: the first column gives each point's x value and every later
 * column a named series.
 */
using Focus.DashBoard.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;

namespace Focus.DashBoard.BL
{
    /// <summary>
    /// Runs the dashlets of a company.
    /// </summary>
    public class DashBoardEngine
    {
        /// <summary>
        /// Resolved to a company code on each run, for both the definition lookup and the
        /// connection string.
        /// </summary>
        private readonly int iCompanyId;

        public DashBoardEngine(int iCompanyId)
        {
            this.iCompanyId = iCompanyId;
        }

        /// <summary>
        /// Runs the query of the module's dashlet for the user and returns its chart (a DashletInfo); dashlet is
        /// loaded when it is not the dashlet's definition.
        /// </summary>
        public object GetDashletData(int iModuleId, int iDashletId, ref Dashlets dashlet, int iUserId)
        {
            // The caller's dashlet is reused only when its id matches; otherwise it is reloaded,
            // and the ref parameter hands the loaded definition back so a later call for the same
            // dashlet skips the lookup.
            if (dashlet == null || dashlet.DashletId != iDashletId)
                dashlet = new DashBoard(iCompanyId).GetDashletDetail(iDashletId, iModuleId);
            if (dashlet == null)
                throw new ArgumentException("The module " + iModuleId + " has no dashlet " + iDashletId + ".");
            DashletInfo info = new DashletInfo { DashletType = dashlet.DashletType, yAxisSeriesName = new List<string>(), lstDashletData = new List<DashletData>() };
            using (SqlConnection connection = new SqlConnection(CommonMethodsRepository.GetConnectionString(Helper.GetCompanyCodeById(iCompanyId))))
            using (SqlCommand command = new SqlCommand(dashlet.Query, connection))
            {
                command.Parameters.AddWithValue("@p0", iUserId);
                connection.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Series names come from the names of columns 1 onward, so a one-column query
                    // yields points whose yAxis lists are empty.
                    for (int i = 1; i < reader.FieldCount; i++)
                        info.yAxisSeriesName.Add(reader.GetName(i));
                    while (reader.Read())
                    {
                        DashletData data = new DashletData { xAxis = Text(reader, 0), yAxis = new List<string>() };
                        for (int i = 1; i < reader.FieldCount; i++)
                            data.yAxis.Add(Text(reader, i));
                        info.lstDashletData.Add(data);
                    }
                }
            }
            return info;
        }

        private static string Text(SqlDataReader reader, int i)
        {
            // NULL becomes an empty string; other values use invariant culture, so 1234.5 stays
            // "1234.5" whatever the server's locale.
            return reader.IsDBNull(i) ? string.Empty : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
        }
    }
}
