/*
 * Reads, saves and deletes master records identified by MasterType and MasterId, with MasterModel
 * doing the work and this controller only filling its fields. Get returns the model itself even
 * when loading throws, because the exception is discarded. Set and Delete put the model's result
 * into ResponseModel.Status and let exceptions propagate.
 */
using System.Web.Http;
using Focus.HRMS.DS;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class MasterController : BaseController
    {        
        public MasterModel Get(int MasterType, int MasterId = 0, string csvFields = null, int RevisionId=0)
        {
            MasterModel result = new MasterModel();
            try
            {
                result.MasterType = MasterType;
                result.MasterId = MasterId;
                result.RevisionId = RevisionId;
                result.csvFields = csvFields;
                // Load runs only after all four fields are set, because they select what it reads.
                result.Load();
            }
            catch (System.Exception)
            {
            }
            return result;
        }
        [System.Web.Http.HttpPost]
        public ResponseModel Set(MasterModel values)
        {
            ResponseModel responseModel = new ResponseModel();
            // Save is called on the model bound from the request body.
            responseModel.Status = values.Save();
            return responseModel;
        }

        public ResponseModel Delete(int MasterType, int MasterId)
        {
            ResponseModel responseModel = new ResponseModel();
            MasterModel result = new MasterModel();
            result.MasterType = MasterType;
            result.MasterId = MasterId;
            responseModel.Status = result.Delete();
            return responseModel;
        }
    }
}
