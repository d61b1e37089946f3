using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Repository;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The system parameters (cPay_SystemParameters) and their revisions (cPay_SystemParameter_Revisions), each
    /// revision's details kept as the XML of the DS of its kind: PTDS, PFDS, ESIDS, SysPar_GratuityDS or EtdsDS.
    /// </summary>
    public class SystemParametersService
    {
        private static List<RowValue> Query(string sQuery, params object[] values)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode, sQuery, values);
        }

        private static List<SystemParameterDS> Parameters(int iSysParameterId)
        {
            return Query("select * from cPay_SystemParameters where (@p0 = 0 or iSysParameterId = @p0) order by iSysParameterId", iSysParameterId)
                .Select(r => new SystemParameterDS
                {
                    iSysParameterId = Helper.GetIntValue(r["iSysParameterId"]),
                    iType = Helper.GetIntValue(r["iType"]),
                    sName = Helper.GetStringValue(r["sName"]),
                    sDescription = Helper.GetStringValue(r["sDescription"])
                }).ToList();
        }

        /// <summary>
        /// All system parameters, in lstData.
        /// </summary>
        public IResponseMessage FindAll(RequestMessage request)
        {
            return new SystemParametersResponseMessage { lstData = Parameters(0), Acknowledge = AcknowledgeType.Success };
        }

        /// <summary>
        /// The parameter request.sysParamDS.iSysParameterId, in lstData and systemparameterDS.
        /// </summary>
        public IResponseMessage FindBy(SystemParametersRequestMessage request)
        {
            List<SystemParameterDS> found = request.sysParamDS.iSysParameterId > 0 ? Parameters(request.sysParamDS.iSysParameterId) : new List<SystemParameterDS>();
            return new SystemParametersResponseMessage { lstData = found, systemparameterDS = found, Acknowledge = AcknowledgeType.Success };
        }

        /// <summary>
        /// The revisions of the parameter request.iTemplateId, oldest first, in revisions.
        /// </summary>
        public IResponseMessage LoadAllRevisions(SystemParametersRequestMessage request)
        {
            return new SystemParametersResponseMessage
            {
                revisions = new SystemParameterRevisions
                {
                    payrollComponentDSList = Revisions(request.iTemplateId)
                        .Select(r => new PayrollComponentDS { iLatestRevisionId = Helper.GetIntValue(r["iRevisionId"]) }).ToList()
                },
                Acknowledge = AcknowledgeType.Success
            };
        }

        /// <summary>
        /// The revisions of the parameter (iRevisionId, iSysParameterId, dDateOfRevision, dDateOfApplicable, sData),
        /// oldest first.
        /// </summary>
        public List<RowValue> Revisions(int iSysParameterId)
        {
            return Query("select * from cPay_SystemParameter_Revisions where iSysParameterId = @p0 order by iRevisionId", iSysParameterId);
        }

        /// <summary>
        /// The revision; null when there is none.
        /// </summary>
        public RowValue Revision(int iRevisionId)
        {
            return Query("select * from cPay_SystemParameter_Revisions where iRevisionId = @p0", iRevisionId).FirstOrDefault();
        }

        /// <summary>
        /// The parameter of the kind named after it (SystemParameterTypes), made when there is none; its id.
        /// </summary>
        public int EnsureParameter(SystemParameterTypes type)
        {
            string sName = Enum.GetName(typeof(SystemParameterTypes), type);
            SystemParameterDS found = Parameters(0).FirstOrDefault(p => p.iType == (int)type && string.Equals(p.sName, sName, StringComparison.OrdinalIgnoreCase));
            if (found != null)
                return found.iSysParameterId;
            return Helper.GetIntValue(Query("insert into cPay_SystemParameters (iType, sName, sDescription) values (@p0, @p1, @p1); select scope_identity() as iSysParameterId",
                (int)type, sName)[0]["iSysParameterId"]);
        }

        /// <summary>
        /// Adds a revision with the details to the parameter of the kind (made when there is none) and returns the
        /// revision's id.
        /// </summary>
        public int SaveRevision(SystemParameterTypes type, int dDateOfRevision, int dDateOfApplicable, object details)
        {
            return Helper.GetIntValue(Query(@"insert into cPay_SystemParameter_Revisions (iSysParameterId, dDateOfRevision, dDateOfApplicable, sData)
                values (@p0, @p1, @p2, @p3); select scope_identity() as iRevisionId",
                EnsureParameter(type), dDateOfRevision, dDateOfApplicable, TemplateRepository.ToXml(details))[0]["iRevisionId"]);
        }
    }
}
