/*
 * Lists the leave components an employee is entitled to on a given day, with their allowance,
 * exclusion flags, encashability and the days already used. One query resolves the employee
 * revision first. It then resolves the pay group revision, whose iLeaveId selects the leave
 * template, and finally each component's template revision. Each resulting row is shaped into a
 * LeaveGroup_DetailsDs.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Focus.HRMS.Repository
{
    public class Leave_DetailsRepository : ILeave_DetailsRepository
    {
        /// <summary>
        /// The employee's revision, the pay group's and the leave group's are each the latest on or before dDate; the
        /// days used are those of every leave application and encashment of the component.
        /// </summary>
        public List<LeaveGroup_DetailsDs> FindBy_LeaveGrouping(string sCompanyCode, int iEmpId, int iLeaveType, long dDate)
        {
            // A null sCompanyCode falls back to Helper.GetCompanyCode, and iLeaveType 0 returns
            // every component. Employee revisions with no iRevisionDate count as dated 0 and so
            // always qualify. With pay group revisions dated 100 and 200 and dDate 150, the 100
            // revision is used. If none is on or before dDate, the inner join yields no rows and
            // the list is empty. fUsed is read as a float, and each of its two sums becomes 0 when
            // null. So 4.5 days applied plus 2 encashed give 6.5.
            return CommonMethodsRepository.Query(sCompanyCode ?? Helper.GetCompanyCode,
                @"select LD.iLeaveDetailsId, LD.iComponentId, C.sName, LD.iTotalLeaves, LD.iExcludeWeeklyOffs, LD.iExcludePublicHolidays, LD.bEncashable,
                    isnull((select sum(A.fDuration) from tPay_LeaveApplication A where A.iEmpId = E.iMasterId and A.iLeaveType = LD.iComponentId), 0)
                    + isnull((select sum(D.fEncash) from tPay_LeaveEncashment_Details D inner join tPay_LeaveEncashment H on H.iTransId = D.iTransId
                              where H.iEmpId = E.iMasterId and D.iLeaveType = LD.iComponentId), 0) fUsed
                  from muPay_Employee E
                  inner join cPay_PayGroup_Details PGD on PGD.iPayGroupId = E.iPayGroup and PGD.dDateofRevision = (select max(dDateofRevision)
                      from cPay_PayGroup_Details where iPayGroupId = E.iPayGroup and dDateofRevision <= @p2)
                  inner join cPay_Leave_Details LD on LD.iTemplateId = PGD.iLeaveId and (@p1 = 0 or LD.iComponentId = @p1)
                      and LD.dDateOfRevision = (select max(dDateOfRevision) from cPay_Leave_Details
                          where iTemplateId = LD.iTemplateId and iComponentId = LD.iComponentId and dDateOfRevision <= @p2)
                  inner join cPay_Components C on C.iComponentId = LD.iComponentId
                  where E.iMasterId = @p0 and E.iRevisionId = (select max(iRevisionId) from muPay_Employee
                      where iMasterId = @p0 and isnull(iRevisionDate, 0) <= @p2)
                  order by LD.iComponentId, LD.iLeaveDetailsId", iEmpId, iLeaveType, dDate)
                .Select(p => new LeaveGroup_DetailsDs
                {
                    iGroupId = Helper.GetIntValue(p["iLeaveDetailsId"]),
                    iComponentId = Helper.GetIntValue(p["iComponentId"]),
                    sComponentName = Helper.GetStringValue(p["sName"]),
                    iTotalLeaves = Helper.GetIntValue(p["iTotalLeaves"]),
                    bExcludeWeeklyOffs = Helper.GetBoolValue(p["iExcludeWeeklyOffs"]),
                    bExcludePublicHolidays = Helper.GetBoolValue(p["iExcludePublicHolidays"]),
                    bEncashable = Helper.GetBoolValue(p["bEncashable"]),
                    fUsed = Convert.ToSingle(p["fUsed"], CultureInfo.InvariantCulture)
                }).ToList();
        }
    }
}
