/*
 * Loads one ETDS revision from the system-parameter revisions: the row is found by revision id,
 * refused unless it belongs to the requested template, and its XML sData is read into an EtdsDS
 * whose ids and dates are then set from the row.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Repository;

namespace Focus.HRMS.Service
{
    public class ETDSService : IETDSService
    {
        public IResponseMessage LoadRevision(ETDSRequestMessage request)
        {
            RowValue row = new SystemParametersService().Revision(request.etdsDS.etds_DetailsDS.iEtdsDetailsId);
            // A missing row and a row of another iSysParameterId give the same failure.
            if (row == null || Helper.GetIntValue(row["iSysParameterId"]) != request.etdsDS.iTemplateId)
                return new ETDSResponseMessage { Acknowledge = AcknowledgeType.Failure, Message = "No such revision." };
            EtdsDS etds = TemplateRepository.FromXml<EtdsDS>(Helper.GetStringValue(row["sData"]));
            etds.iTemplateId = request.etdsDS.iTemplateId;
            etds.etds_DetailsDS.iTemplateId = etds.iTemplateId;
            etds.etds_DetailsDS.iEtdsDetailsId = Helper.GetIntValue(row["iRevisionId"]);
            etds.etds_DetailsDS.dDateOfRevision = Helper.GetIntValue(row["dDateOfRevision"]);
            etds.etds_DetailsDS.dDateOfApplicable = Helper.GetIntValue(row["dDateOfApplicable"]);
            return new ETDSResponseMessage { etdsDs = etds, Acknowledge = AcknowledgeType.Success };
        }
    }
}
