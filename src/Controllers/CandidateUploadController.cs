/*
 * Accepts a candidate payload that carries file bytes, wraps the bytes in a stream with metadata,
 * and uploads them through the storage service that the factory returns for the key
 * "FileSysDBService". A new GUID string is created on every call and returned whether or not
 * anything was uploaded.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Web.Http;
using Focus.HRMS.DS;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class CandidateUploadController : BaseController
    {

        public string Set(CandidateDS candidateDS)
        {
            Byte[] bytes = candidateDS.bytes;
            String ColumnName = candidateDS.ColumnName;
            string fieldid = candidateDS.sVariableName;
            string Id = System.Guid.NewGuid().ToString();
            // If the bytes are null or empty, the upload is skipped, and the returned id then
            // refers to no stored file.
            if (bytes != null && bytes.Length != 0)
            {

                Byte[] byte1 = bytes;
                MemoryStream ms = new MemoryStream(byte1);
                ms.Write(byte1, 0, byte1.Length);
                // Rewinds to the start so the upload reads from the first byte.
                ms.Position = 0;

                FileUploadDS objUploadDS = new FileUploadDS();
                objUploadDS.Id = Id;
                objUploadDS.Name = ColumnName;
                objUploadDS.Data = ms;
                objUploadDS.fileMetaData.CreatedBy = Focus.HRMS.DS.Helper.LoginUserId.ToString();
                objUploadDS.fileMetaData.CreatedDate = Focus.HRMS.DS.FPayDate.GetCurrentDate().ToString();
                // The same GUID is used as the upload id and the metadata id, and it is the value
                // the method returns.
                objUploadDS.fileMetaData.Id = Id;
                objUploadDS.fileMetaData.iModuleId = 6013;
                objUploadDS.fileMetaData.iType = 0;
                objUploadDS.fileMetaData.TransId = 0;
                objUploadDS.fileMetaData.ContentType = candidateDS.sModuleName;
                objUploadDS.fileMetaData.iFieldId = fieldid;
                Focus.HRMS.DS.Messages.FileSystemDBRequest request = new Focus.HRMS.DS.Messages.FileSystemDBRequest();
                request.DataObject = objUploadDS;
                
                Focus.HRMS.DS.Service.IMongoDB IMongoDBService = Focus.HRMS.Infrastructure.Factory.GetObject<Focus.HRMS.DS.Service.IMongoDB>("FileSysDBService");
                IMongoDBService.UploadFile(request);

                // Closed only after UploadFile returns, because the upload reads from this stream.
                ms.Close();
            }
              
         return Id;
        }
      
    }
}
