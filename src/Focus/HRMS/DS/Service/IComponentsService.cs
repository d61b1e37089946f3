using Focus.HRMS.DS.Messages;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The payroll components, their creation from exported preferences, and the print layouts.
    /// </summary>
    public interface IComponentsService
    {
        /// <summary>
        /// All payroll components, in a ComponentsResMessage.
        /// </summary>
        IResponseMessage FindAll(RequestMessage request);

        /// <summary>
        /// Makes the component data.ComponentsDS of the type with its details in the default template of the type;
        /// bXML when the data comes from an exported template file. Returns the new component's id; 0 on failure, and
        /// sError holds why.
        /// </summary>
        int SetComponents(ComponentType componentType, APIPreferencesDS data, bool bXML, ref string sError);

        /// <summary>
        /// The print layouts (cPay_PrintLayouts): ID the module, Value the layout's name, sID the layout's id.
        /// </summary>
        List<IdValuePair<string>> ModulesListOfAvailablePrintLayoutTemplates(ref string sError);

        /// <summary>
        /// Makes the system parameters and components of the country's exported template file; null when done, else
        /// the error, which sError holds too.
        /// </summary>
        object LoadPreferencesFromXML(string sCountry, ref string sError);
    }
}
