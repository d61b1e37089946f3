/*
 * Builds the organisation chart of the logged-in self-service employee. EssEmpOrgChart reads the
 * employees whose status is not 62 or 64, each with the manager from its highest revision. It
 * climbs the reporting chain from the login employee to the topmost manager it can reach. Node
 * then builds the tree downwards from that manager. A shared set of placed ids keeps each employee
 * in the tree only once.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.Web.Focus8.Areas.ESS.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Focus.Web.Focus8.Areas.ESS.Controllers
{
    /// <summary>
    /// The self-service pages of the employees.
    /// </summary>
    public class EmployeeController : Controller
    {
        /// <summary>
        /// The organisation chart of the logged-in employee: the reporting lines (the current revisions of
        /// muPay_Employee) under the top of the employee's line of managers; its model is null when the login is
        /// no employee's.
        /// </summary>
        public ActionResult EssEmpOrgChart()
        {
            // The left join keeps employees that have no revision row, with iReportingTo null.
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"select e.iMasterId, e.sName, e.sCode, r.iReportingTo from mPay_Employee e
                left join muPay_Employee r on r.iMasterId = e.iMasterId
                    and r.iRevisionId = (select max(x.iRevisionId) from muPay_Employee x where x.iMasterId = e.iMasterId)
                where isnull(e.iEmployeeStatus, 0) not in (62, 64) order by e.sName, e.iMasterId");
            // Keyed by iMasterId, so a repeated id makes ToDictionary throw.
            Dictionary<int, RowValue> employees = rows.ToDictionary(row => Helper.GetIntValue(row["iMasterId"]));
            int iTop = Helper.LoginEmpId;
            // A login employee missing from the list gets a null model.
            if (!employees.ContainsKey(iTop))
                return View((EssOrgChartDS)null);
            // The set of visited managers ends a loop in the chain: if A reports to B and B to A,
            // starting at A the climb stops with iTop B, because Add(A) fails.
            HashSet<int> line = new HashSet<int> { iTop };
            int iManager = Helper.GetIntValue(employees[iTop]["iReportingTo"]);
            // The climb also stops at a manager id that is not among the listed employees.
            while (employees.ContainsKey(iManager) && line.Add(iManager))
            {
                iTop = iManager;
                iManager = Helper.GetIntValue(employees[iTop]["iReportingTo"]);
            }
            // Groups rows by manager id so Node finds each employee's direct reports.
            ILookup<int, RowValue> reports = rows.ToLookup(row => Helper.GetIntValue(row["iReportingTo"]));
            return View(Node(employees[iTop], reports, new HashSet<int>()));
        }

        private static EssOrgChartDS Node(RowValue row, ILookup<int, RowValue> reports, HashSet<int> placed)
        {
            EssOrgChartDS node = new EssOrgChartDS
            {
                iEmpId = Helper.GetIntValue(row["iMasterId"]),
                sName = Helper.GetStringValue(row["sName"]),
                sCode = Helper.GetStringValue(row["sCode"]),
                lstSubordinates = new List<EssOrgChartDS>()
            };
            node.bIsLoginEmployee = node.iEmpId == Helper.LoginEmpId;
            // Added before descending, so a reporting cycle back to this employee is skipped
            // instead of recursing forever.
            placed.Add(node.iEmpId);
            // The lookup keeps the query's order, so subordinates come sorted by name.
            foreach (RowValue report in reports[node.iEmpId])
                if (!placed.Contains(Helper.GetIntValue(report["iMasterId"])))
                    node.lstSubordinates.Add(Node(report, reports, placed));
            return node;
        }
    }
}
