/*
 * Reads cPay_Components for a company: the full list, a case-insensitive abbreviation check, and
 * the words formula evaluation recognises. FindAll turns failures into a message, while the other
 * two let exceptions from the query reach the caller.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;

namespace Focus.HRMS.Repository
{
    /// <summary>
    /// The payroll components of the logged-in session's company.
    /// </summary>
    public class ComponentsRepository : IComponentsRepository
    {
        /// <summary>
        /// Rows come in component-id order. On any exception the message is set, the error logged
        /// and the list emptied, so a caller gets either all components or none.
        /// </summary>
        public IEnumerable<ComponentsDS> FindAll(ref string sMessage)
        {
            List<ComponentsDS> components = new List<ComponentsDS>();
            try
            {
                CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iComponentId, iType, sName from cPay_Components order by iComponentId")
                    .ForEach(p => components.Add(new ComponentsDS { iType = Helper.GetIntValue(p["iType"]), sName = Helper.GetStringValue(p["sName"]), iComponentID = Helper.GetIntValue(p["iComponentId"]) }));
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
                Logger.Error(ex);
                components.Clear();
            }
            return components;
        }

        /// <summary>
        /// Whether a component has the abbreviation (ignoring case).
        /// </summary>
        public bool IsComponentAbbreviationAlreadyUsed(string sAbbreviation)
        {
            // Both sides are lowered in SQL, so "Basic" matches "BASIC". count(*) always returns
            // one row, so index 0 exists.
            return Helper.GetIntValue(CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select count(*) n from cPay_Components where lower(sAbbreviation) = lower(@p0)", sAbbreviation)[0]["n"]) > 0;
        }

        /// <summary>
        /// The words a formula can name: "abbreviation|component id" → the component's type (ComponentType).
        /// </summary>
        public Dictionary<string, long> GetFormulaEvalComponentDetails()
        {
            // Components with no abbreviation are skipped. Keys join abbreviation and id with a
            // pipe, so abbreviation BASIC on component 3 gives "BASIC|3" mapped to its iType.
            Dictionary<string, long> words = new Dictionary<string, long>();
            foreach (RowValue row in CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select iComponentId, iType, sAbbreviation from cPay_Components where sAbbreviation is not null order by iComponentId"))
                words[Helper.GetStringValue(row["sAbbreviation"]) + "|" + Helper.GetStringValue(row["iComponentId"])] = Helper.GetIntValue(row["iType"]);
            return words;
        }
    }
}
