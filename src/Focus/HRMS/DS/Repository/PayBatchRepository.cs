/*
 * Loads the company's cubes in iCubeId order, one DynamicSchemaCubeDS per row. The name and SQL
 * are read as text, and the four JSON columns are parsed by Members into maps of members.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// IPayBatchRepository on the company database: the cubes are the rows of cPay_DynamicSchemaCube, their
    /// members JSON objects by name.
    /// </summary>
    public class PayBatchRepository : IPayBatchRepository
    {
        public List<DynamicSchemaCubeDS> GetSchema(string sCompanyCode)
        {
            return CommonMethodsRepository.Query(sCompanyCode,
                "select sName, sSql, sMeasures, sDimensions, sSegments, sJoins from cPay_DynamicSchemaCube order by iCubeId")
                .Select(row => new DynamicSchemaCubeDS
                {
                    name = Helper.GetStringValue(row["sName"]),
                    sql = Helper.GetStringValue(row["sSql"]),
                    measures = Members(row["sMeasures"]),
                    dimensions = Members(row["sDimensions"]),
                    segments = Members(row["sSegments"]),
                    joins = Members(row["sJoins"]),
                }).ToList();
        }

        private static Dictionary<string, DynamicSchemaMemberDS> Members(object json)
        {
            Dictionary<string, DynamicSchemaMemberDS> members = JsonConvert.DeserializeObject<Dictionary<string, DynamicSchemaMemberDS>>(Helper.GetStringValue(json));
            // A JSON null deserializes to null, which becomes an empty map here. Copying into an
            // OrdinalIgnoreCase dictionary lets a lookup of "salary" find "Salary". Two keys that
            // differ only in case make this copy throw.
            return new Dictionary<string, DynamicSchemaMemberDS>(members ?? new Dictionary<string, DynamicSchemaMemberDS>(), StringComparer.OrdinalIgnoreCase);
        }
    }
}
