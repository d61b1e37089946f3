using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    public interface IComponentsRepository
    {
        /// <summary>
        /// All payroll components; on failure none, and sMessage holds the error.
        /// </summary>
        IEnumerable<ComponentsDS> FindAll(ref string sMessage);
    }
}
