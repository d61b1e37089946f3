/*
 * Applies an increment, transfer or promotion by validating it, copying the employee's latest
 * revision into one numbered one higher, overlaying the changed fields and components, and saving
 * it through IEmployeeRepository. Validate runs every check before anything is written. Save
 * stores the revision before the change record, which carries the new revision id.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// Increments, transfers and promotions of the employees of the session's company, each applied as a new revision
    /// of the employee that starts from the latest one.
    /// </summary>
    public class EmployeeTranPromoIncreamentService : IEmployeeTranPromoIncreamentService
    {
        /// <summary>
        /// Indexed by iType - 1, so 1 is an increment, 2 a transfer and 3 a promotion; Validate
        /// refuses any other iType, which keeps the lookup in Save in range.
        /// </summary>
        private static readonly string[] Kinds = { "Increment", "Transfer", "Promotion" };

        /// <summary>
        /// Applies the change from its effective date, which must follow the date of the employee's latest revision.
        /// An increment needs new component amounts, a transfer a branch or department, a promotion a designation or
        /// grade. The answer's message tells what was applied; it is empty when nothing was, and the reason is logged.
        /// </summary>
        public object Save(EmployeeTranPromoIncreamentRequestMessage request)
        {
            // An answer with no message stands for failure, both on a validation error and on an
            // exception.
            EmployeeTranPromoIncreamentResponseMessage response = new EmployeeTranPromoIncreamentResponseMessage();
            try
            {
                EmployeeTranPromoIncreamentDS change = request.employeeTranPromoIncreamentDS;
                IEmployeeRepository repository = Factory.GetObject<IEmployeeRepository>("EmployeeRepository");
                string sError = Validate(change, repository);
                if (sError != string.Empty)
                {
                    Logger.Error(sError);
                    return response;
                }
                // With no earlier revision the new one starts from revision 0 and no components,
                // so it becomes revision 1.
                EmployeeRevisionDS latest = repository.GetLatestRevision(change.iEmployeeId)
                    ?? new EmployeeRevisionDS { iMasterId = change.iEmployeeId, Components = new Dictionary<int, decimal>() };
                // A field of 0 in the change keeps the latest revision's value: a transfer with
                // only iDepartmentId set keeps the branch, designation and grade.
                EmployeeRevisionDS revision = new EmployeeRevisionDS
                {
                    iMasterId = change.iEmployeeId,
                    iRevisionId = latest.iRevisionId + 1,
                    iRevisionDate = change.dEffectiveDate,
                    iBranchId = change.iBranchId != 0 ? change.iBranchId : latest.iBranchId,
                    iDepartmentId = change.iDepartmentId != 0 ? change.iDepartmentId : latest.iDepartmentId,
                    iDesignationId = change.iDesignationId != 0 ? change.iDesignationId : latest.iDesignationId,
                    iGradeId = change.iGradeId != 0 ? change.iGradeId : latest.iGradeId,
                    Components = new Dictionary<int, decimal>(latest.Components),
                };
                // Given amounts replace or add components; components not given keep their latest
                // amounts.
                foreach (KeyValuePair<int, decimal> component in change.Components ?? new Dictionary<int, decimal>())
                    revision.Components[component.Key] = component.Value;
                repository.SaveRevision(revision);
                repository.SaveTranPromoIncrement(change, revision.iRevisionId, Helper.LoginUserId);
                response.message = Kinds[change.iType - 1] + " applied from revision " + revision.iRevisionId;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return response;
        }

        /// <summary>
        /// Returns the first failing check's message in the order below, or an empty string when
        /// all pass.
        /// </summary>
        private static string Validate(EmployeeTranPromoIncreamentDS change, IEmployeeRepository repository)
        {
            string sError = string.Empty;
            if (change == null)
                return "No increment, transfer or promotion was given";
            if (change.iType < 1 || change.iType > Kinds.Length)
                return "Unknown kind of change " + change.iType;
            // When the employee search fails, its sError is returned in place of the not-found
            // message.
            if (!new EmployeeService().LoadEmployee(null, change.iEmployeeId, ref sError).Any(p => p.iMasterId == change.iEmployeeId))
                return sError != string.Empty ? sError : "No employee " + change.iEmployeeId;
            // dEffectiveDate packs the year above bit 16, the month in bits 8 to 15 and the day in
            // the low 8 bits; each part is checked against the calendar, so day 31 of a 30-day
            // month is refused.
            int iYear = change.dEffectiveDate >> 16, iMonth = (change.dEffectiveDate >> 8) & 0xFF, iDay = change.dEffectiveDate & 0xFF;
            if (iYear < 1 || iYear > 9999 || iMonth < 1 || iMonth > 12 || iDay < 1 || iDay > DateTime.DaysInMonth(iYear, iMonth))
                return "Not a date: " + change.dEffectiveDate;
            EmployeeRevisionDS latest = repository.GetLatestRevision(change.iEmployeeId);
            // A date on or before the latest revision's is refused, so revision dates rise with
            // revision ids.
            if (latest != null && change.dEffectiveDate <= latest.iRevisionDate)
                return "The effective date must follow the date of the employee's latest revision";
            bool bComponents = change.Components != null && change.Components.Count > 0;
            if (change.iType == 1 && !bComponents)
                return "An increment needs the new amounts of components";
            if (change.iType == 2 && change.iBranchId == 0 && change.iDepartmentId == 0)
                return "A transfer needs a branch or department";
            if (change.iType == 3 && change.iDesignationId == 0 && change.iGradeId == 0)
                return "A promotion needs a designation or grade";
            // Component ids are checked against the repository whenever components are given, for
            // any kind of change.
            List<int> unknown = bComponents ? repository.GetUnknownComponents(change.Components.Keys) : new List<int>();
            return unknown.Count > 0 ? "No component " + string.Join(", ", unknown) : string.Empty;
        }
    }
}
