using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class LayoutService : ILayoutService
    {
        public List<KeyValuePair> GetRuleSPValues(List<KeyValuePair> lstInParams, string sSPName, int iCompanyId)
        {
            string sCompanyCode = iCompanyId > 0 ? Helper.GetCompanyCodeById(iCompanyId) : Helper.LoginCompanyCode;
            List<string> lstDeclared = CommonMethodsRepository.Query(sCompanyCode,
                "select PARAMETER_NAME from INFORMATION_SCHEMA.PARAMETERS where SPECIFIC_NAME = @p0", sSPName)
                .Select(p => Helper.GetStringValue(p["PARAMETER_NAME"])).ToList();
            List<KeyValuePair> lstValues = new List<KeyValuePair>();
            using (SqlConnection connection = new SqlConnection(CommonMethodsRepository.GetConnectionString(sCompanyCode)))
            using (SqlCommand command = new SqlCommand(sSPName, connection) { CommandType = CommandType.StoredProcedure })
            {
                foreach (KeyValuePair pair in lstInParams.Where(p => lstDeclared.Contains("@" + p.Key, StringComparer.OrdinalIgnoreCase)))
                    command.Parameters.AddWithValue("@" + pair.Key, (object)pair.Value ?? DBNull.Value);
                connection.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        lstValues.Add(new KeyValuePair { Key = Helper.GetStringValue(reader[0]), Value = Helper.GetStringValue(reader[1]) });
                }
            }
            return lstValues;
        }
    }
}
