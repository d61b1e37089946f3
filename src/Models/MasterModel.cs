using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HrmsApi.Models
{
    /// <summary>
    /// A master record of any master type at one of its revisions, in the logged-in session's company.
    /// </summary>
    public class MasterModel
    {
        public MasterModel()
        {
            Fields = new Dictionary<string, string>();
        }

        public int MasterType { get; set; }

        public int MasterId { get; set; }

        /// <summary>
        /// The revision; 0 is the latest when loading, and a new revision when saving.
        /// </summary>
        public int RevisionId { get; set; }

        /// <summary>
        /// The names of the fields to load, separated by commas; all fields when empty.
        /// </summary>
        public string csvFields { get; set; }

        /// <summary>
        /// The record's field values by field name.
        /// </summary>
        public Dictionary<string, string> Fields { get; set; }

        /// <summary>
        /// Loads the field values of the record at RevisionId (the latest revision when 0) and sets RevisionId to
        /// the revision loaded; no fields when there is no such revision.
        /// </summary>
        public void Load()
        {
            string sCompanyCode = Helper.GetCompanyCode;
            if (RevisionId == 0)
                RevisionId = LatestRevision(sCompanyCode);
            List<string> lstFields = (csvFields ?? string.Empty).Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
            Fields = CommonMethodsRepository.Query(sCompanyCode,
                    "select sFieldName, sValue from mCore_MasterFieldValues where iMasterTypeId = @p0 and iMasterId = @p1 and iRevisionId = @p2 order by sFieldName",
                    MasterType, MasterId, RevisionId)
                .Where(p => lstFields.Count == 0 || lstFields.Contains(Helper.GetStringValue(p["sFieldName"]), StringComparer.OrdinalIgnoreCase))
                .ToDictionary(p => Helper.GetStringValue(p["sFieldName"]), p => (string)p["sValue"]);
        }

        /// <summary>
        /// Saves the posted fields into the revision RevisionId of the record, or, when RevisionId is 0, into a new
        /// revision that starts from the latest one. MasterId 0 makes a new record. Returns 1 when saved, 0 when the
        /// master type is unknown or the revision does not exist.
        /// </summary>
        public int Save()
        {
            string sCompanyCode = Helper.GetCompanyCode;
            if (CommonMethodsRepository.Query(sCompanyCode, "select iMasterTypeId from cCore_MasterTypes where iMasterTypeId = @p0", MasterType).Count == 0)
                return 0;
            if (MasterId == 0)
                MasterId = Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                    "select isnull(max(iMasterId), 0) + 1 as iMasterId from mCore_MasterRevisions where iMasterTypeId = @p0", MasterType)[0]["iMasterId"]);
            int iLatestRevision = LatestRevision(sCompanyCode);
            if (RevisionId == 0)
            {
                RevisionId = iLatestRevision + 1;
                CommonMethodsRepository.Query(sCompanyCode,
                    @"insert into mCore_MasterRevisions (iMasterTypeId, iMasterId, iRevisionId) values (@p0, @p1, @p2);
                    insert into mCore_MasterFieldValues (iMasterTypeId, iMasterId, iRevisionId, sFieldName, sValue)
                    select iMasterTypeId, iMasterId, @p2, sFieldName, sValue from mCore_MasterFieldValues
                    where iMasterTypeId = @p0 and iMasterId = @p1 and iRevisionId = @p3",
                    MasterType, MasterId, RevisionId, iLatestRevision);
            }
            else if (CommonMethodsRepository.Query(sCompanyCode,
                "select iRevisionId from mCore_MasterRevisions where iMasterTypeId = @p0 and iMasterId = @p1 and iRevisionId = @p2",
                MasterType, MasterId, RevisionId).Count == 0)
                return 0;
            foreach (KeyValuePair<string, string> field in Fields ?? new Dictionary<string, string>())
                CommonMethodsRepository.Query(sCompanyCode,
                    @"delete from mCore_MasterFieldValues where iMasterTypeId = @p0 and iMasterId = @p1 and iRevisionId = @p2 and sFieldName = @p3;
                    insert into mCore_MasterFieldValues (iMasterTypeId, iMasterId, iRevisionId, sFieldName, sValue) values (@p0, @p1, @p2, @p3, @p4)",
                    MasterType, MasterId, RevisionId, field.Key, field.Value);
            return 1;
        }

        /// <summary>
        /// Deletes the record with all its revisions; 1 when it existed, else 0.
        /// </summary>
        public int Delete()
        {
            string sCompanyCode = Helper.GetCompanyCode;
            if (LatestRevision(sCompanyCode) == 0)
                return 0;
            CommonMethodsRepository.Query(sCompanyCode,
                @"delete from mCore_MasterFieldValues where iMasterTypeId = @p0 and iMasterId = @p1;
                delete from mCore_MasterRevisions where iMasterTypeId = @p0 and iMasterId = @p1",
                MasterType, MasterId);
            return 1;
        }

        /// <summary>
        /// The master types of the company: name to id.
        /// </summary>
        public Dictionary<string, int> GetMasterTypes()
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iMasterTypeId, sName from cCore_MasterTypes order by sName")
                .ToDictionary(p => Helper.GetStringValue(p["sName"]), p => Helper.GetIntValue(p["iMasterTypeId"]));
        }

        private int LatestRevision(string sCompanyCode)
        {
            return Helper.GetIntValue(CommonMethodsRepository.Query(sCompanyCode,
                "select isnull(max(iRevisionId), 0) as iRevisionId from mCore_MasterRevisions where iMasterTypeId = @p0 and iMasterId = @p1",
                MasterType, MasterId)[0]["iRevisionId"]);
        }
    }
}
