using Focus.HRMS.DS;
using Focus.HRMS.Service;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The revisions of an income-tax (ETDS) system parameter.
    /// </summary>
    public class ETDSModel
    {
        public ETDSModel()
        {
            revisions = new List<Etds_DetailsDS>();
        }

        /// <summary>
        /// The revisions LoadAllRevisions read, oldest first.
        /// </summary>
        public List<Etds_DetailsDS> revisions { get; set; }

        /// <summary>
        /// Reads the revisions of the parameter into revisions.
        /// </summary>
        public void LoadAllRevisions(int iSysParameterId)
        {
            revisions = new SystemParametersService().Revisions(iSysParameterId).Select(r => new Etds_DetailsDS
            {
                iEtdsDetailsId = Helper.GetIntValue(r["iRevisionId"]),
                iTemplateId = iSysParameterId,
                dDateOfRevision = Helper.GetIntValue(r["dDateOfRevision"]),
                dDateOfApplicable = Helper.GetIntValue(r["dDateOfApplicable"])
            }).ToList();
        }
    }
}
