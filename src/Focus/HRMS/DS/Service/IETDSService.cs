using Focus.HRMS.DS.Messages;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The revisions of the income-tax (ETDS) system parameters.
    /// </summary>
    public interface IETDSService
    {
        /// <summary>
        /// The revision request.etdsDS.etds_DetailsDS.iEtdsDetailsId of the parameter request.etdsDS.iTemplateId, in
        /// an ETDSResponseMessage (etdsDs null when there is no such revision).
        /// </summary>
        IResponseMessage LoadRevision(ETDSRequestMessage request);
    }
}
