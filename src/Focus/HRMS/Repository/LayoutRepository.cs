using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    /// <summary>
    /// Where the layouts' fields take their choices from, on the database of the session's company: the
    /// table or view of a field's link master (cCore_MasterTypes) or pay tag (cPay_Tags), with its display
    /// and value columns.
    /// </summary>
    public class LayoutRepository : ILayoutRepository
    {
        /// <summary>
        /// The table of the field's link master, with the field's own display and value members.
        /// </summary>
        public Dictionary<string, Tuple<string, string>> getExternalDisplayandValueFields(int iFieldId)
        {
            return Sources("select M.sTableName, FI.sExternalDisplayMember sDisplayMember, FI.sExternalValueMember sValueMember from cPay_FieldInfo FI"
                + " inner join cCore_MasterTypes M on M.iMasterTypeId = FI.iLinkMasterId where FI.iFieldId = @p0", iFieldId);
        }

        /// <summary>
        /// The table of the master type, with the masters' name and id.
        /// </summary>
        public Dictionary<string, Tuple<string, string>> getExternalDisplaymembers2(int iLinkMasterId)
        {
            return Sources("select sTableName, 'sName' sDisplayMember, 'iMasterId' sValueMember from cCore_MasterTypes where iMasterTypeId = @p0", iLinkMasterId);
        }

        /// <summary>
        /// The table of the field's link master, with the masters' name and id.
        /// </summary>
        public Dictionary<string, Tuple<string, string>> getExternalDisplayandValueFields2(int iFieldId)
        {
            return Sources("select M.sTableName, 'sName' sDisplayMember, 'iMasterId' sValueMember from cPay_FieldInfo FI"
                + " inner join cCore_MasterTypes M on M.iMasterTypeId = FI.iLinkMasterId where FI.iFieldId = @p0", iFieldId);
        }

        /// <summary>
        /// The table of the field's pay tag, with the tag's display and value columns.
        /// </summary>
        public Dictionary<string, Tuple<string, string>> getPayTagsDisplayandValueMembers(int iFieldId)
        {
            return Sources("select T.sTableName, T.sDisplayMember, T.sValueMember from cPay_FieldInfo FI"
                + " inner join cPay_Tags T on T.iTagId = FI.iTagId where FI.iFieldId = @p0", iFieldId);
        }

        /// <summary>
        /// The rows of the query as value column → display column.
        /// </summary>
        public Dictionary<string, string> getExternalValues(string sDisplayColumn, string sValueColumn, string sQuery)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (RowValue row in CommonMethodsRepository.Query(Helper.GetCompanyCode, sQuery))
                values[Helper.GetStringValue(row[sValueColumn])] = Helper.GetStringValue(row[sDisplayColumn]);
            return values;
        }

        /// <summary>
        /// The field's default value as stored.
        /// </summary>
        public string getsDefaultMember(int iFieldId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode, "select sDefaultValue from cPay_FieldInfo where iFieldId = @p0", iFieldId);
            return rows.Count > 0 ? rows[0]["sDefaultValue"] as string : null;
        }

        /// <summary>
        /// The table's rows as the values of sField2 to sField4 (those given, joined by '|') → the integer in sField1.
        /// </summary>
        public Dictionary<string, int> getMasterBodyData(string sTableName, string sField1, string sField2, string sField3, string sField4)
        {
            string[] keyFields = new[] { sField2, sField3, sField4 }.Where(f => !string.IsNullOrEmpty(f)).ToArray();
            string[] columns = new[] { sField1 }.Concat(keyFields).ToArray();
            Dictionary<string, int> values = new Dictionary<string, int>();
            foreach (RowValue row in CommonMethodsRepository.Query(Helper.GetCompanyCode, "select " + string.Join(", ", columns) + " from " + sTableName))
            {
                string key = keyFields.Length == 0 ? Helper.GetStringValue(row[sField1]) : string.Join("|", keyFields.Select(f => Helper.GetStringValue(row[f])));
                values[key] = Helper.GetIntValue(row[sField1]);
            }
            return values;
        }

        private static Dictionary<string, Tuple<string, string>> Sources(string sQuery, int iId)
        {
            Dictionary<string, Tuple<string, string>> sources = new Dictionary<string, Tuple<string, string>>();
            foreach (RowValue row in CommonMethodsRepository.Query(Helper.GetCompanyCode, sQuery, iId))
                sources[Helper.GetStringValue(row["sTableName"])] = Tuple.Create(row["sDisplayMember"] as string, row["sValueMember"] as string);
            return sources;
        }

        /// <summary>
        /// The modules: id to name.
        /// </summary>
        public Dictionary<int, string> getModuleTypes()
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iModuleId, sModuleName from cPay_Modules order by iModuleId")
                .ToDictionary(p => Helper.GetIntValue(p["iModuleId"]), p => Helper.GetStringValue(p["sModuleName"]));
        }

        /// <summary>
        /// The captions the company gave the fields of each module, by module and field.
        /// </summary>
        public List<RenameLabelsDS> geteachModuleFieldData()
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    @"select r.iModuleId, m.sModuleName, r.iFieldId, r.sFieldName, r.sCaption from cPay_RenameLabels r
                    left join cPay_Modules m on m.iModuleId = r.iModuleId order by r.iModuleId, r.iFieldId")
                .Select(p => new RenameLabelsDS
                {
                    iModuleId = Helper.GetIntValue(p["iModuleId"]),
                    sModuleName = Helper.GetStringValue(p["sModuleName"]),
                    iFieldId = Helper.GetIntValue(p["iFieldId"]),
                    sFieldName = Helper.GetStringValue(p["sFieldName"]),
                    sCaption = Helper.GetStringValue(p["sCaption"]),
                }).ToList();
        }

        /// <summary>
        /// The assessment years of Form 16: id to name.
        /// </summary>
        public Dictionary<int, string> GetAssessMaster_Form16()
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iMasterId, sName from mPay_AssessmentMaster order by iMasterId")
                .ToDictionary(p => Helper.GetIntValue(p["iMasterId"]), p => Helper.GetStringValue(p["sName"]));
        }

        public List<SwipeCardDS> GetPayFreqlist_PayGroupId(int iPayGroupId, int iPayfrequencyid, string sDateFormat)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select iPayFrequencyPeriodId, dFromDate, dToDate from cuPay_PayFrequencyPeriod_Details
                  where iPayFrequencyId = case when @p1 > 0 then @p1 else
                      (select top 1 iPayFrequencyId from cPay_PayGroup_Details where iPayGroupId = @p0 order by dDateofRevision desc) end
                  order by dFromDate", iPayGroupId, iPayfrequencyid)
                .Select(r => new SwipeCardDS
                {
                    iPayCode = iPayGroupId,
                    iPayFrequencyPeriodId = Helper.GetIntValue(r["iPayFrequencyPeriodId"]),
                    dFromDate = Helper.GetIntValue(r["dFromDate"]),
                    dToDate = Helper.GetIntValue(r["dToDate"]),
                    strFromDate = Helper.GetShortDateByFormat(Helper.GetIntValue(r["dFromDate"]), sDateFormat),
                    strToDate = Helper.GetShortDateByFormat(Helper.GetIntValue(r["dToDate"]), sDateFormat)
                }).ToList();
        }

        /// <summary>
        /// The employees (id to name) whose latest revision is in the pay group iPayGroupId (any for 0) and whose pay
        /// group's latest revision is of the pay frequency iPayfrequencyid (any for 0); deleted records and groups left
        /// out.
        /// </summary>
        public Dictionary<string, string> getPaygroup_emplist(int iPayGroupId, int iPayfrequencyid)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select e.iMasterId, e.sName from mPay_Employee e
                  inner join muPay_Employee r on r.iMasterId = e.iMasterId and r.iRevisionId = (select max(iRevisionId) from muPay_Employee where iMasterId = e.iMasterId)
                  where isnull(e.iStatus, 0) <> 5 and isnull(e.bGroup, 0) = 0 and (@p0 = 0 or r.iPayGroup = @p0)
                  and (@p1 = 0 or (select top 1 iPayFrequencyId from cPay_PayGroup_Details where iPayGroupId = r.iPayGroup order by dDateofRevision desc) = @p1)
                  order by e.iMasterId", iPayGroupId, iPayfrequencyid)
                .ToDictionary(r => Helper.GetStringValue(r["iMasterId"]), r => Helper.GetStringValue(r["sName"]));
        }

        public List<Tuple<string, string, string, string>> PayFreqlist_PayGroupId(int iPayGroupId, int iPayfrequencyid)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select iPayFrequencyPeriodId, sPeriodName, dFromDate, dToDate from cuPay_PayFrequencyPeriod_Details
                  where iPayFrequencyId = case when @p1 > 0 then @p1 else
                      (select top 1 iPayFrequencyId from cPay_PayGroup_Details where iPayGroupId = @p0 order by dDateofRevision desc) end
                  order by dFromDate", iPayGroupId, iPayfrequencyid)
                .Select(r => Tuple.Create(Helper.GetStringValue(r["iPayFrequencyPeriodId"]), Helper.GetStringValue(r["sPeriodName"]),
                    Helper.GetStringValue(r["dFromDate"]), Helper.GetStringValue(r["dToDate"]))).ToList();
        }

        public List<Focus.Common.DataStructs.IdNamePair> GetLeaveGroupsInTimeCard(string empId, long iDate)
        {
            return new Leave_DetailsRepository().FindBy_LeaveGrouping(null, Helper.GetIntValue(empId), 0, iDate)
                .Select(g => new Focus.Common.DataStructs.IdNamePair(g.iGroupId, g.sComponentName, g.fBalance)).ToList();
        }

        public int GetLeavePendingStatus(ValueNamePair request)
        {
            long dFromDate = Helper.GetIntValue(request.Value2), dToDate = Helper.GetIntValue(request.Value3);
            return Helper.GetIntValue(CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select count(*) as iCount from tPay_LeaveApplication where iEmpId = @p0 and dFromDate <= @p2 and dToDate >= @p1",
                Helper.GetIntValue(request.Value), dFromDate, dToDate > 0 ? dToDate : dFromDate)[0]["iCount"]) > 0 ? 1 : 0;
        }

        public List<SwipeCardDS> GetTimeCardListDetails()
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select * from tPay_SwipeCard order by iTransId")
                .Select(r => new SwipeCardDS
                {
                    iTransId = Helper.GetIntValue(r["iTransId"]),
                    sDocNo = Helper.GetStringValue(r["sDocNo"]),
                    iSwipeType = Helper.GetIntValue(r["iSwipeType"]),
                    iEmpId = Helper.GetIntValue(r["iEmpId"]),
                    iPayCode = Helper.GetIntValue(r["iPayCode"]),
                    iPayFrequencyPeriodId = Helper.GetIntValue(r["iPayFrequencyPeriodId"]),
                    dFromDate = Helper.GetIntValue(r["dFromDate"]),
                    dToDate = Helper.GetIntValue(r["dToDate"]),
                    strFromDate = Helper.GetShortDateByFormat(Helper.GetIntValue(r["dFromDate"]), "dd-MM-yyyy"),
                    strToDate = Helper.GetShortDateByFormat(Helper.GetIntValue(r["dToDate"]), "dd-MM-yyyy")
                }).ToList();
        }
    }
}
