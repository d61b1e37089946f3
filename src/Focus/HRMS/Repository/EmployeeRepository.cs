using Focus.Common.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Focus.HRMS.Repository
{
    /// <summary>
    /// The employees of the logged-in session's company.
    /// </summary>
    public class EmployeeRepository : IEmployeeRepository
    {
        public List<IdNamePair> LoadEmployeeInformationColumns(int iLanguageId, bool bIncludeHidden)
        {
            List<IdNamePair> columns = new List<IdNamePair>();
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"select c.iDataTypeId, isnull(l.sCaption, c.sFieldName) sCaption, c.sFieldName
                from cPay_EmployeeInfoColumns c
                left join cPay_EmployeeInfoColumnsLanguage l on l.iColumnId = c.iColumnId and l.iLanguageId = @p0
                where @p1 = 1 or isnull(c.bHidden, 0) = 0
                order by c.iColumnId", iLanguageId, Helper.GetBoolToInt(bIncludeHidden));
            rows.ForEach(p => columns.Add(new IdNamePair(Helper.GetIntValue(p["iDataTypeId"]), Helper.GetStringValue(p["sCaption"]), Helper.GetStringValue(p["sFieldName"]))));
            return columns;
        }

        /// <summary>
        /// Every column of the employee-information report, hidden ones too, in column order: ExtraInfo the source
        /// its filter draws values from, Name the id of the master type it links to.
        /// </summary>
        public List<IdNamePair> EmployeeInformationFilterCols()
        {
            List<IdNamePair> columns = new List<IdNamePair>();
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select iColumnId, sFilterSource, iMasterTypeId from cPay_EmployeeInfoColumns order by iColumnId");
            rows.ForEach(p => columns.Add(new IdNamePair
            {
                ID = Helper.GetIntValue(p["iColumnId"]),
                Name = Helper.GetStringValue(p["iMasterTypeId"]),
                ExtraInfo = Helper.GetStringValue(p["sFilterSource"])
            }));
            return columns;
        }

        public EmployeeRevisionDS GetLatestRevision(int iEmployeeId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select * from mPay_EmployeeRevisions where iMasterId = @p0 and iRevisionId = (select max(iRevisionId) from mPay_EmployeeRevisions where iMasterId = @p0)",
                iEmployeeId);
            if (rows.Count == 0)
                return null;
            EmployeeRevisionDS revision = new EmployeeRevisionDS
            {
                iMasterId = iEmployeeId,
                iRevisionId = Helper.GetIntValue(rows[0]["iRevisionId"]),
                iRevisionDate = Helper.GetIntValue(rows[0]["iRevisionDate"]),
                iBranchId = Helper.GetIntValue(rows[0]["iBranchId"]),
                iDepartmentId = Helper.GetIntValue(rows[0]["iDepartmentId"]),
                iDesignationId = Helper.GetIntValue(rows[0]["iDesignationId"]),
                iGradeId = Helper.GetIntValue(rows[0]["iGradeId"]),
            };
            revision.Components = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    "select iComponentId, fAmount from mPay_EmployeeRevisionComponents where iMasterId = @p0 and iRevisionId = @p1", iEmployeeId, revision.iRevisionId)
                .ToDictionary(p => Helper.GetIntValue(p["iComponentId"]), p => Convert.ToDecimal(p["fAmount"] ?? 0m, CultureInfo.InvariantCulture));
            return revision;
        }

        public void SaveRevision(EmployeeRevisionDS revision)
        {
            CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"insert into mPay_EmployeeRevisions (iMasterId, iRevisionId, iRevisionDate, iBranchId, iDepartmentId, iDesignationId, iGradeId)
                values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                revision.iMasterId, revision.iRevisionId, revision.iRevisionDate, revision.iBranchId, revision.iDepartmentId, revision.iDesignationId, revision.iGradeId);
            foreach (KeyValuePair<int, decimal> component in revision.Components)
                CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    "insert into mPay_EmployeeRevisionComponents (iMasterId, iRevisionId, iComponentId, fAmount) values (@p0, @p1, @p2, @p3)",
                    revision.iMasterId, revision.iRevisionId, component.Key, component.Value);
        }

        public int SaveTranPromoIncrement(EmployeeTranPromoIncreamentDS change, int iRevisionId, int iCreatedBy)
        {
            return Helper.GetIntValue(CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"insert into tPay_EmpTranPromoIncrement (iEmployeeId, iType, dEffectiveDate, iRevisionId, sRemarks, iCreatedBy, dCreatedDate)
                values (@p0, @p1, @p2, @p3, @p4, @p5, getdate()); select scope_identity() as iTransId",
                change.iEmployeeId, change.iType, change.dEffectiveDate, iRevisionId, change.sRemarks, iCreatedBy)[0]["iTransId"]);
        }

        public List<int> GetUnknownComponents(IEnumerable<int> componentIds)
        {
            HashSet<int> known = new HashSet<int>(CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iComponentId from cPay_Components")
                .Select(p => Helper.GetIntValue(p["iComponentId"])));
            return componentIds.Where(p => !known.Contains(p)).ToList();
        }
    }
}
