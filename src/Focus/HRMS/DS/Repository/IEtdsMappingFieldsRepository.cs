using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The components mapped to the fields of the income-tax (ETDS) revisions.
    /// </summary>
    public interface IEtdsMappingFieldsRepository
    {
        /// <summary>
        /// The mappings of the revision oFilter.iEtdsDetailsId (only of oFilter.iComponentId when it is above 0); on
        /// failure none, and sError holds the error.
        /// </summary>
        IEnumerable<EtdsMappingFieldsDS> FindBy(EtdsMappingFieldsDS oFilter, ref string sError);
    }
}
