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
        public IEnumerable<ComponentsDS> FindAll(ref string sMessage)
        {
            List<ComponentsDS> components = new List<ComponentsDS>();
            try
            {
                CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iType, sName from cPay_Components order by iComponentId")
                    .ForEach(p => components.Add(new ComponentsDS { iType = Helper.GetIntValue(p["iType"]), sName = Helper.GetStringValue(p["sName"]) }));
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
                Logger.Error(ex);
                components.Clear();
            }
            return components;
        }
    }
}
