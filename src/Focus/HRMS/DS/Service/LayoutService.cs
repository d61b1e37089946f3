using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// ILayoutService on the database of the session's company: layouts in cPay_Layout, their groups in
    /// cPay_PageViewGroups and the fields placed on them in cPay_PageViewField.
    /// </summary>
    public class LayoutService : ILayoutService
    {
        public IResponseMessage Save(LayoutRequestMessage request)
        {
            LayoutResponseMessage response = new LayoutResponseMessage();
            try
            {
                string code = Helper.GetCompanyCode;
                LayoutDS layout = request.layoutDS;
                if (layout.iLayoutId == 0)
                {
                    layout.iLayoutId = Helper.GetIntValue(CommonMethodsRepository.Query(code,
                        "select isnull(max(iLayoutId), 0) + 1 iLayoutId from cPay_Layout")[0]["iLayoutId"]);
                    CommonMethodsRepository.Query(code, "insert into cPay_Layout (iLayoutId) values (@p0)", layout.iLayoutId);
                }
                CommonMethodsRepository.Query(code,
                    "update cPay_Layout set iLayoutType = @p1, iModuleId = @p2, sLayoutName = @p3, bIsDefault = @p4 where iLayoutId = @p0",
                    layout.iLayoutId, layout.iLayoutType, layout.iModuleId, layout.sLayoutName, layout.bIsDefault);

                var fields = (layout.headerPageViewFieldDS ?? new List<PageViewFieldDS>()).Select(f => new { Field = f, bTableType = 0 })
                    .Concat((layout.bodyPageViewFieldDS ?? new List<PageViewFieldDS>()).Select(f => new { Field = f, bTableType = 1 })).ToList();
                foreach (int iGroupId in fields.Select(f => f.Field.iGroupId).Distinct())
                {
                    CommonMethodsRepository.Query(code, "delete from cPay_PageViewField where iLayoutId = @p0 and iGroupId = @p1", layout.iLayoutId, iGroupId);
                }
                foreach (var f in fields)
                {
                    CommonMethodsRepository.Query(code,
                        "insert into cPay_PageViewField (iLayoutId, iGroupId, iFieldId, bTableType, iRowIndex, iColIndex, iRowSpan, iColSpan, sCaption,"
                        + " iDisplayControlType, sDefaultValue, iDisplayOrder, iType, bInternalStdField)"
                        + " values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
                        layout.iLayoutId, f.Field.iGroupId, f.Field.iFieldId, f.bTableType, f.Field.iRowIndex, f.Field.iColIndex,
                        f.Field.iRowSpan, f.Field.iColSpan, f.Field.sCaption, f.Field.iDisplayControlType, f.Field.sDefaultValue,
                        f.Field.iDisplayOrder, f.Field.iType, f.Field.bInternalStdField);
                }
                response.Acknowledge = AcknowledgeType.Success;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                response.Acknowledge = AcknowledgeType.Failure;
                response.Message = ex.Message;
            }
            return response;
        }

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
