using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace HrmsApi.Models
{
    /// <summary>
    /// The menus of the login and the employees who report to an employee.
    /// </summary>
    public class MenuModel
    {
        private const int PageSize = 30;

        /// <summary>
        /// The menus granted to the login's role through the menu rights of its profiles, by parent and sequence.
        /// </summary>
        public async Task<object> GetMenus()
        {
            string sCompanyCode = Helper.GetCompanyCode;
            int iRoleId = Helper.GetEmployeeRole();
            List<RowValue> rows = await Task.Run(() => CommonMethodsRepository.Query(sCompanyCode,
                @"select m.iMenuId, m.sMenuName, m.iParentId, m.iModuleId from cPay_Menus m
                where m.iMenuId in (select mr.iMenuId from tuPay_MenuRights mr
                    inner join tuPay_Role_Profile rp on rp.iProfileId = mr.iTransId where rp.iTransId = @p0)
                order by m.iParentId, m.iSequence, m.iMenuId", iRoleId));
            return rows.Select(row => new Api_MenusDS
            {
                iMenuId = Helper.GetIntValue(row["iMenuId"]),
                sMenuName = Helper.GetStringValue(row["sMenuName"]),
                iParentId = Helper.GetIntValue(row["iParentId"]),
                iModuleId = Helper.GetIntValue(row["iModuleId"])
            }).ToList();
        }

        /// <summary>
        /// A page of the employees whose current revision reports to the employee (0: the login's employee), by name;
        /// those who left (status 62 or 64) are not listed.
        /// </summary>
        public object GetSubordinateslst(int iEmpId, int iPageNumber)
        {
            if (iEmpId == 0)
                iEmpId = Helper.LoginEmpId;
            int iFirst = (iPageNumber - 1) * PageSize;
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"select iMasterId, sName, sCode from (
                    select e.iMasterId, e.sName, e.sCode, row_number() over (order by e.sName, e.iMasterId) iRowNo
                    from mPay_Employee e inner join muPay_Employee r on r.iMasterId = e.iMasterId
                    where r.iReportingTo = @p0 and isnull(e.iEmployeeStatus, 0) not in (62, 64)
                    and r.iRevisionId = (select max(x.iRevisionId) from muPay_Employee x where x.iMasterId = e.iMasterId)
                ) s where iRowNo > @p1 and iRowNo <= @p2 order by iRowNo", iEmpId, iFirst, iFirst + PageSize);
            return rows.Select(row => new Api_SubordinateDS
            {
                iEmpId = Helper.GetIntValue(row["iMasterId"]),
                sName = Helper.GetStringValue(row["sName"]),
                sCode = Helper.GetStringValue(row["sCode"])
            }).ToList();
        }

        /// <summary>
        /// The screen type (cPay_Modules.iScreenType) of the menu's module, or of the module when no menu is given;
        /// 0 when there is none.
        /// </summary>
        public object GetScreenType(int iMenuId, int iModuleId)
        {
            string sCompanyCode = Helper.GetCompanyCode;
            if (iMenuId > 0)
                iModuleId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode, "select iModuleId from cPay_Menus where iMenuId = @p0", iMenuId)
                    .Select(r => r["iModuleId"]).FirstOrDefault());
            return Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode, "select iScreenType from cPay_Modules where iModuleId = @p0", iModuleId)
                .Select(r => r["iScreenType"]).FirstOrDefault());
        }
    }
}
