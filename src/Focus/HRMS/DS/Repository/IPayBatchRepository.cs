using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The company's analytics data.
    /// </summary>
    public interface IPayBatchRepository
    {
        /// <summary>
        /// The cubes of the company's dynamic Cube.js schema.
        /// </summary>
        List<DynamicSchemaCubeDS> GetSchema(string sCompanyCode);
    }
}
