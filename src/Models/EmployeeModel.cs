/*
 * Builds one employee's profile from the master row, the employee's latest revision and the master
 * row of the manager that revision names.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;

namespace HrmsApi.Models
{
    /// <summary>
    /// The employees' profiles.
    /// </summary>
    public class EmployeeModel
    {
        /// <summary>
        /// The employee's master header and current revision (the latest of muPay_Employee) with the manager the
        /// employee reports to; FieldValuePair holds the code, name and manager.
        /// </summary>
        public App_EmployeeProfile LoadEmpProfile(int iEmployeeId)
        {
            // Left joins keep the employee's row even when there is no revision or no manager; the
            // revision is the one with the highest iRevisionId.
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"select e.iMasterId, e.sName, e.sCode, r.iRevisionId, r.iReportingTo, m.sName sReportingTo
                from mPay_Employee e
                left join muPay_Employee r on r.iMasterId = e.iMasterId
                    and r.iRevisionId = (select max(x.iRevisionId) from muPay_Employee x where x.iMasterId = e.iMasterId)
                left join mPay_Employee m on m.iMasterId = r.iReportingTo
                where e.iMasterId = @p0", iEmployeeId);
            // An unknown id throws instead of returning an empty profile.
            if (rows.Count == 0)
                throw new ArgumentException("No employee has the id " + iEmployeeId + ".");
            RowValue row = rows[0];
            App_EmployeeProfile profile = new App_EmployeeProfile
            {
                iEmployeeId = iEmployeeId,
                sName = Helper.GetStringValue(row["sName"]),
                sCode = Helper.GetStringValue(row["sCode"]),
                iRevisionId = Helper.GetIntValue(row["iRevisionId"]),
                iReportingTo = Helper.GetIntValue(row["iReportingTo"]),
                sReportingTo = Helper.GetStringValue(row["sReportingTo"])
            };
            // FieldValuePair repeats three of the profile's values as labelled pairs, in the order
            // code, name, manager.
            profile.FieldValuePair = new List<CommonDS>
            {
                new CommonDS { ID = "Code", Value = profile.sCode, Value1 = "0" },
                new CommonDS { ID = "Name", Value = profile.sName, Value1 = "0" },
                new CommonDS { ID = "Reporting To", Value = profile.sReportingTo, Value1 = "0" }
            };
            return profile;
        }
    }
}
