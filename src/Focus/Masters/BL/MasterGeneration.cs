using Focus.HRMS.DS;

namespace Focus.Masters.BL
{
    /// <summary>
    /// Generates master data in the database of a company.
    /// </summary>
    public class MasterGeneration
    {
        public MasterGeneration(int iCompanyId)
        {
            sCompanyCode = Helper.GetCompanyCodeById(iCompanyId);
        }

        /// <summary>
        /// The code of the company the masters are generated in.
        /// </summary>
        public string sCompanyCode { get; private set; }
    }
}
