/*
 * Lists employees as id, name and last working date, taking each one's latest revision on or
 * before the posted date and applying the status filters in the query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class LeavesController : BaseController
    {
        [System.Web.Http.HttpPost]
        
        public List<Leaves> LoadEmployees(Leaves leave)
        {
            ILeaveApplicationRepository LARepository = Factory.GetObject<ILeaveApplicationRepository>("LeaveApplicationRepository");
            IEmployeeRepository objEmployeeRepository = Factory.GetObject<IEmployeeRepository>("EmployeeRepository");
            List<Leaves> objList = new List<Leaves>();
            object OnDate = string.Empty;
            // The posted date is turned into an integer by FPayDate.DateToInt and inserted as {0},
            // where the subquery takes each employee's highest revision with iRevisionDate not
            // after it.
            OnDate = FPayDate.DateToInt(leave.Date);
            // The query excludes group records, employees with iStatus 5, and those whose
            // iEmployeeStatus falls in the listed tPay_ListMaster entries.
            string oquery = string.Format( @"select el.sName Name,e.iMasterId Id,e.dLastWorkingDate LastWorkingDate 
                                        from vaPay_Employee e 
                                        inner join mPay_EmployeeLanguage el on e.iMasterId=el.iMasterId and el.iLanguageId=0
                                        where iStatus<>5 and bGroup=0 and lower(el.sName) like lower('%%')  and   (iRevisionId) = (
                                        SELECT Max(iRevisionId)
                                        FROM vPay_EmployeeRevisions
                                        WHERE iMasterId = e.iMasterId
                                        AND iRevisionDate<={0}) and e.iEmployeeStatus not in(select iTransId from tPay_ListMaster where iTypeId=9074 and iReferenceValue in (62,64) or iTransId in(62,63,64))", OnDate);

            var Items = LARepository.GetEmployeeData(oquery);

            foreach (var Item in Items)
            {
                Leaves objleaves = new Leaves();
                // Item1 is used as the employee id and Item2 as the name. The last working date is
                // fetched by a separate repository call per employee and stored as the text of the
                // returned long.
                objleaves.EmpId = Item.Item1.ToString();
                objleaves.Employeename = Item.Item2.ToString();
                long ldt=objEmployeeRepository.LastWorkingDate(Convert.ToInt32(Item.Item1));
                objleaves.LastWorkingDate = ldt.ToString();
                objList.Add(objleaves);
            }
            return objList;
        }
    }
}
