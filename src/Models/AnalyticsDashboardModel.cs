/*
 * Reads and writes the company's analytics dashboards, their dashlets, and the layout that places
 * dashlets on dashboards, with each query run against the session's company. A dashboard's layout
 * is a set of rows linking one dashboard and one dashlet with a row, column, width and height.
 * Saving a layout or removing a dashlet keeps those rows consistent with the dashboards and
 * dashlets that exist. Where a save or removal finds nothing to act on, it sets errors and writes
 * nothing.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace HrmsApi.Models
{
    /// <summary>
    /// The analytics dashboards, their dashlets and layouts, of the logged-in session's company. The saving methods
    /// put the reason into errors when they save nothing.
    /// </summary>
    public class AnalyticsDashboardModel
    {
        /// <summary>
        /// Lists every dashboard's id and name in id order.
        /// </summary>
        public List<AnalyticsDashboardDef> GetDashboard(string errors)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iDashboardId, sName from cCore_AnalyticsDashboards order by iDashboardId")
                .Select(p => new AnalyticsDashboardDef { iDashboardId = Helper.GetIntValue(p["iDashboardId"]), sName = Helper.GetStringValue(p["sName"]) })
                .ToList();
        }

        /// <summary>
        /// Adds the dashboard (iDashboardId 0, which then holds the new id) or updates it.
        /// </summary>
        public void SaveDashboard(AnalyticsDashboardDef analyticsDashboardDef, ref string errors)
        {
            // The company code is read once so that every query of this save goes to the same
            // company.
            string sCompanyCode = Helper.GetCompanyCode;
            // A zero id means a new dashboard: the new id from scope_identity is written back into
            // the passed object, so the caller sees it after the call.
            if (analyticsDashboardDef.iDashboardId == 0)
                analyticsDashboardDef.iDashboardId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                    "insert into cCore_AnalyticsDashboards (sName) values (@p0); select scope_identity() as iDashboardId",
                    analyticsDashboardDef.sName)[0]["iDashboardId"]);
            else if (CommonMethodsRepository.Query(sCompanyCode, "select iDashboardId from cCore_AnalyticsDashboards where iDashboardId = @p0",
                analyticsDashboardDef.iDashboardId).Count == 0)
                errors = string.Format("There is no analytics dashboard {0}.", analyticsDashboardDef.iDashboardId);
            else
                CommonMethodsRepository.Query(sCompanyCode, "update cCore_AnalyticsDashboards set sName = @p1 where iDashboardId = @p0",
                    analyticsDashboardDef.iDashboardId, analyticsDashboardDef.sName);
        }

        /// <summary>
        /// Returns the dashboard's places ordered by row and then column; iDashboardId is filled
        /// from the argument rather than read from the row.
        /// </summary>
        public List<AnalyticsDashboardLayoutDS> GetDashboardLayout(ref string errors, int iDashboardId)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    "select iDashletId, iRow, iColumn, iWidth, iHeight from cCore_AnalyticsDashboardLayout where iDashboardId = @p0 order by iRow, iColumn",
                    iDashboardId)
                .Select(p => new AnalyticsDashboardLayoutDS
                {
                    iDashboardId = iDashboardId,
                    iDashletId = Helper.GetIntValue(p["iDashletId"]),
                    iRow = Helper.GetIntValue(p["iRow"]),
                    iColumn = Helper.GetIntValue(p["iColumn"]),
                    iWidth = Helper.GetIntValue(p["iWidth"]),
                    iHeight = Helper.GetIntValue(p["iHeight"])
                }).ToList();
        }

        /// <summary>
        /// Replaces the layout of each dashboard named in the list by the list's places on it; saves nothing when a
        /// place names a dashboard or dashlet that does not exist.
        /// </summary>
        public void SaveDashboardLayout(List<AnalyticsDashboardLayoutDS> lstAnalyticsDashboardLayoutDS, ref string errors)
        {
            // The company code is read once so that the checks, deletes and inserts all go to one
            // company.
            string sCompanyCode = Helper.GetCompanyCode;
            // Every place is checked before anything is deleted, so a bad place leaves all layouts
            // as they were; an empty list does nothing.
            foreach (AnalyticsDashboardLayoutDS place in lstAnalyticsDashboardLayoutDS)
            {
                // The count comes from a cross join of the matching dashboard and dashlet rows, so
                // it is zero when either one is missing, and positive only when both exist.
                if (Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                    @"select count(*) as iCount from cCore_AnalyticsDashboards d, cCore_AnalyticsDashlets l
                    where d.iDashboardId = @p0 and l.iDashletId = @p1", place.iDashboardId, place.iDashletId)[0]["iCount"]) == 0)
                {
                    // Only the first failing place is reported.
                    errors = string.Format("There is no analytics dashboard {0} or dashlet {1}.", place.iDashboardId, place.iDashletId);
                    return;
                }
            }
            // Each named dashboard is cleared once, then refilled. For example, places on
            // dashboards 3, 3 and 5 clear the layouts of 3 and 5 and insert three rows. Dashboards
            // not in the list keep their layouts.
            foreach (int iDashboardId in lstAnalyticsDashboardLayoutDS.Select(p => p.iDashboardId).Distinct())
                CommonMethodsRepository.Query(sCompanyCode, "delete from cCore_AnalyticsDashboardLayout where iDashboardId = @p0", iDashboardId);
            // The inserts run after all deletes, so two places on the same dashboard are both
            // kept.
            foreach (AnalyticsDashboardLayoutDS place in lstAnalyticsDashboardLayoutDS)
                CommonMethodsRepository.Query(sCompanyCode,
                    @"insert into cCore_AnalyticsDashboardLayout (iDashboardId, iDashletId, iRow, iColumn, iWidth, iHeight)
                    values (@p0, @p1, @p2, @p3, @p4, @p5)",
                    place.iDashboardId, place.iDashletId, place.iRow, place.iColumn, place.iWidth, place.iHeight);
        }

        /// <summary>
        /// Lists every dashlet with its chart type and query text, in id order.
        /// </summary>
        public List<DashletDS> GetDashlet(string errors)
        {
            // sQuery is returned as stored; this class does not run it.
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iDashletId, sName, sChartType, sQuery from cCore_AnalyticsDashlets order by iDashletId")
                .Select(p => new DashletDS
                {
                    iDashletId = Helper.GetIntValue(p["iDashletId"]),
                    sName = Helper.GetStringValue(p["sName"]),
                    sChartType = Helper.GetStringValue(p["sChartType"]),
                    sQuery = Helper.GetStringValue(p["sQuery"])
                }).ToList();
        }

        /// <summary>
        /// Adds the dashlet (iDashletId 0) or updates it, and returns its id.
        /// </summary>
        public int SaveDashlet(DashletDS dashletDS, ref string errors)
        {
            // The company code is read once so the existence check and the update go to the same
            // company.
            string sCompanyCode = Helper.GetCompanyCode;
            // Unlike SaveDashboard, a new dashlet's id is only returned; the passed dashletDS
            // keeps id 0.
            if (dashletDS.iDashletId == 0)
                return Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                    "insert into cCore_AnalyticsDashlets (sName, sChartType, sQuery) values (@p0, @p1, @p2); select scope_identity() as iDashletId",
                    dashletDS.sName, dashletDS.sChartType, dashletDS.sQuery)[0]["iDashletId"]);
            // An unknown non-zero id sets errors and writes nothing.
            if (!DashletExists(sCompanyCode, dashletDS.iDashletId))
                errors = string.Format("There is no analytics dashlet {0}.", dashletDS.iDashletId);
            else
                CommonMethodsRepository.Query(sCompanyCode,
                    "update cCore_AnalyticsDashlets set sName = @p1, sChartType = @p2, sQuery = @p3 where iDashletId = @p0",
                    dashletDS.iDashletId, dashletDS.sName, dashletDS.sChartType, dashletDS.sQuery);
            // The id passed in is returned in both the update and the error case, so callers must
            // check errors to tell them apart.
            return dashletDS.iDashletId;
        }

        /// <summary>
        /// Deletes the dashlet and its places on the dashboards.
        /// </summary>
        public void RemoveDashlet(int iDashletId, ref string errors)
        {
            // The company code is read once so the check and both deletes go to the same company.
            string sCompanyCode = Helper.GetCompanyCode;
            // An unknown id only sets errors.
            if (!DashletExists(sCompanyCode, iDashletId))
                errors = string.Format("There is no analytics dashlet {0}.", iDashletId);
            else
                CommonMethodsRepository.Query(sCompanyCode,
                    @"delete from cCore_AnalyticsDashboardLayout where iDashletId = @p0;
                    delete from cCore_AnalyticsDashlets where iDashletId = @p0", iDashletId);
        }

        /// <summary>
        /// True when any dashlet row has the id; shared by SaveDashlet and RemoveDashlet.
        /// </summary>
        private static bool DashletExists(string sCompanyCode, int iDashletId)
        {
            return CommonMethodsRepository.Query(sCompanyCode, "select iDashletId from cCore_AnalyticsDashlets where iDashletId = @p0", iDashletId).Count > 0;
        }
    }
}
