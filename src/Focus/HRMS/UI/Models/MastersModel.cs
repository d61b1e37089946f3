using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.UI.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The records of the masters that fields link to, as cPay_LinkMasters defines them (table, value, display and
    /// parent columns).
    /// </summary>
    public class MastersModel
    {
        private readonly ComboData comboData;

        public MastersModel(ComboData data)
        {
            comboData = data;
        }

        /// <summary>
        /// The parent record the choices must belong to; 0 for any.
        /// </summary>
        public int iParentId { get; set; }

        /// <summary>
        /// The choices of the master linked under comboData.moduleid whose display text contains the search key,
        /// within the parent and the condition (cond), by display text.
        /// </summary>
        public List<IdValuePair<string>> RenderMasters1()
        {
            string sCompanyCode = Helper.GetCompanyCode;
            RowValue master = CommonMethodsRepository.Query(sCompanyCode,
                "select sTableName, sValueMember, sDisplayMember, sParentMember from cPay_LinkMasters where iLinkId = @p0", comboData.moduleid).FirstOrDefault();
            if (master == null)
                throw new ArgumentException("No master is linked under " + comboData.moduleid);
            string sDisplay = Helper.GetStringValue(master["sDisplayMember"]);
            string sParent = Helper.GetStringValue(master["sParentMember"]);
            string sQuery = "select " + Helper.GetStringValue(master["sValueMember"]) + " as iId, " + sDisplay + " as sName from "
                + Helper.GetStringValue(master["sTableName"]) + " where " + sDisplay + " like @p0";
            if (iParentId > 0 && sParent.Length > 0)
                sQuery += " and " + sParent + " = @p1";
            if (!string.IsNullOrEmpty(comboData.cond))
                sQuery += " and (" + comboData.cond + ")";
            return CommonMethodsRepository.Query(sCompanyCode, sQuery + " order by " + sDisplay, "%" + comboData.searchkey + "%", iParentId)
                .Select(r => new IdValuePair<string> { ID = Helper.GetIntValue(r["iId"]), sID = Helper.GetStringValue(r["iId"]), Value = Helper.GetStringValue(r["sName"]) })
                .ToList();
        }
    }
}
