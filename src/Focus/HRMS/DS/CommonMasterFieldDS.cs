using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A field that the masters of a master type have in common.
    /// </summary>
    public class CommonMasterFieldDS
    {
        public int iMasterTypeId { get; set; }

        public int iFieldId { get; set; }

        public string sFieldName { get; set; }

        public string sCaption { get; set; }

        public int iDataType { get; set; }

        /// <summary>
        /// The common master fields of the company, by master type.
        /// </summary>
        public static List<CommonMasterFieldDS> GetCommonMasterFields(string sCompanyCode)
        {
            return CommonMethodsRepository.Query(sCompanyCode,
                "select iMasterTypeId, iFieldId, sFieldName, sCaption, iDataType from cCore_CommonMasterFields order by iMasterTypeId, iFieldId")
                .Select(row => new CommonMasterFieldDS
                {
                    iMasterTypeId = Helper.GetIntValue(row["iMasterTypeId"]),
                    iFieldId = Helper.GetIntValue(row["iFieldId"]),
                    sFieldName = Helper.GetStringValue(row["sFieldName"]),
                    sCaption = Helper.GetStringValue(row["sCaption"]),
                    iDataType = Helper.GetIntValue(row["iDataType"]),
                }).ToList();
        }
    }
}
