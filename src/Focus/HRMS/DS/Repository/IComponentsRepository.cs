using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    public interface IComponentsRepository
    {
        /// <summary>
        /// All payroll components; on failure none, and sMessage holds the error.
        /// </summary>
        IEnumerable<ComponentsDS> FindAll(ref string sMessage);

        /// <summary>
        /// Whether a component has the abbreviation (cPay_Components.sAbbreviation).
        /// </summary>
        bool IsComponentAbbreviationAlreadyUsed(string sAbbreviation);

        /// <summary>
        /// The words a formula can name, "abbreviation|component id", with the component's type (ComponentType).
        /// </summary>
        Dictionary<string, long> GetFormulaEvalComponentDetails();
    }
}
