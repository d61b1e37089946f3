/*
 * Reads the Etds component mappings stored with a revision: SystemParametersService supplies the
 * revision row, TemplateRepository.FromXml turns its sData into an EtdsDS, and the mapped list is
 * filtered and returned, while any error comes back through sError with an empty list.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    /// <summary>
    /// The mappings are those the revision's EtdsDS holds (etdsMappingFieldsMappedDSList).
    /// </summary>
    public class EtdsMappingFieldsRepository : IEtdsMappingFieldsRepository
    {
        public IEnumerable<EtdsMappingFieldsDS> FindBy(EtdsMappingFieldsDS oFilter, ref string sError)
        {
            try
            {
                RowValue row = new SystemParametersService().Revision(oFilter.iEtdsDetailsId);
                List<EtdsMappingFieldsDS> mappings = row == null ? null : TemplateRepository.FromXml<EtdsDS>(Helper.GetStringValue(row["sData"])).etdsMappingFieldsMappedDSList;
                // An iComponentId of zero or less keeps every mapping. Each mapping returned is
                // stamped in place with the requested iEtdsDetailsId. A missing row or list gives
                // an empty result.
                return (mappings ?? new List<EtdsMappingFieldsDS>()).Where(m => oFilter.iComponentId <= 0 || m.iComponentId == oFilter.iComponentId)
                    .Select(m => { m.iEtdsDetailsId = oFilter.iEtdsDetailsId; return m; }).ToList();
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
                return new List<EtdsMappingFieldsDS>();
            }
        }
    }
}
