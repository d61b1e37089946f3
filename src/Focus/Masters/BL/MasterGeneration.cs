using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using Focus.Masters.DataStructs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.Masters.BL
{
    /// <summary>
    /// Reads the master records of a company (mCore_MasterRevisions, mCore_MasterFieldValues).
    /// </summary>
    public class MasterGeneration
    {
        private readonly int iCompanyId;

        public MasterGeneration(int iCompanyId)
        {
            this.iCompanyId = iCompanyId;
            sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
        }

        /// <summary>
        /// The master's field values at iRevisionId (-1 the latest), those without a value only when bIncludeEmpty.
        /// When iUserId is not 0 the user's role must not be restricted to other masters of the type. Null, with the
        /// reason in sMessage, when there is no such revision or the user may not see the master. iCompanyId 0 reads
        /// the company this was made for.
        /// </summary>
        public MasterAPI GetMasterAPIData(int iMasterTypeId, int iMasterId, int iLanguageId, int iRevisionId, int iUserId, bool bIncludeEmpty, ref string sMessage, int iCompanyId)
        {
            try
            {
                string sCompanyCode = Helper.GetCompanyCodeById(iCompanyId == 0 ? this.iCompanyId : iCompanyId);
                if (iUserId != 0)
                {
                    List<int> allowed = CommonMethodsRepository.Query(sCompanyCode,
                            @"select r.iMasterId from mSec_Users u inner join mSec_RoleMasterRestrictions r on r.iRoleId = u.iRoleId
                            where u.iUserId = @p0 and r.iMasterTypeId = @p1", iUserId, iMasterTypeId)
                        .Select(p => Helper.GetIntValue(p["iMasterId"])).ToList();
                    if (allowed.Count > 0 && !allowed.Contains(iMasterId))
                    {
                        sMessage = "The user's role may not see this master";
                        return null;
                    }
                }
                List<RowValue> revisions = CommonMethodsRepository.Query(sCompanyCode,
                    @"select max(iRevisionId) iRevisionId from mCore_MasterRevisions
                    where iMasterTypeId = @p0 and iMasterId = @p1 and (@p2 = -1 or iRevisionId = @p2)", iMasterTypeId, iMasterId, iRevisionId);
                if (revisions[0]["iRevisionId"] == null)
                {
                    sMessage = "No such master or revision";
                    return null;
                }
                HeaderTables header = new HeaderTables
                {
                    iMasterTypeId = iMasterTypeId,
                    iMasterId = iMasterId,
                    iRevisionId = Helper.GetIntValue(revisions[0]["iRevisionId"]),
                };
                header.Fields = CommonMethodsRepository.Query(sCompanyCode,
                        @"select sFieldName, sValue from mCore_MasterFieldValues
                        where iMasterTypeId = @p0 and iMasterId = @p1 and iRevisionId = @p2 and (@p3 = 1 or sValue is not null) order by sFieldName",
                        iMasterTypeId, iMasterId, header.iRevisionId, Helper.GetBoolToInt(bIncludeEmpty))
                    .ToDictionary(p => Helper.GetStringValue(p["sFieldName"]), p => (string)p["sValue"]);
                return new MasterAPI { HeaderData = header, LanguageId = iLanguageId };
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
                Logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// The code of the company the masters are generated in.
        /// </summary>
        public string sCompanyCode { get; private set; }
    }
}
