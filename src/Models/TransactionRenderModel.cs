/*
 * Fetches a rendered transaction page layout through the layout service and uploads base64 file
 * payloads to the file store service resolved as FileSysDBService. SaveFileUpLoad decodes each
 * item into a memory stream and copies its id, name and selected metadata into a new FileUploadDS
 * stamped with the login user and current date. It then uploads that object and closes the stream.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.UI.Controllers;
using Focus.HRMS.UI.Filters;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Web;

namespace HrmsApi.Models
{
    public class TransactionRenderModel : ResponseModel
    {
        /// <summary>
        /// This will return the Layout for the given ModuleId and RecordId
        /// </summary>
        /// <param name="iModuleId"></param>
        /// <param name="iRecordId"></param>
        /// <returns></returns>
        public AppPageRender GetTransactionModel(int iModuleId, int iRecordId)
        {
            // Resolves the layout service by name and returns its rendered page for the module and
            // record as is.
            ILayoutService _service = Factory.GetObject<ILayoutService>("LayoutService");
            
            return _service.Api_TransactionPageRender(iModuleId, iRecordId);
        }
        /// <summary>
        /// This will save the file in the Mongo DB
        /// </summary>
        /// <param name="lstFileUploadDS"></param>
        public void SaveFileUpLoad(List<FileUploadDS> lstFileUploadDS)
        {
            var objService = Factory.GetObject<IMongoDB>("FileSysDBService");
            var contentType = string.Empty;
            // A null list uploads nothing; each item is uploaded separately with no error
            // handling, so a failing item stops the ones after it.
            if (lstFileUploadDS != null)
            {
                foreach (FileUploadDS fDS in lstFileUploadDS)
                {
                    contentType = fDS.ContentType;

                    if (contentType == fDS.ContentType)//For the Image upload
                    {

                        // sDataByteArray holds base64 text; the decoded bytes back the
                        // MemoryStream, and writing them again from position 0 leaves the content
                        // unchanged.
                        Byte[] inputstrem = Helper.FromBase64String(fDS.sDataByteArray);
                        MemoryStream stream = new MemoryStream(inputstrem);
                        stream.Write(inputstrem, 0, inputstrem.Length);
                        // Rewinds so the upload reads from the first byte instead of the end
                        // position left by Write.
                        stream.Position = 0;
                        var Allinformation = fDS.Name.Split('_');
                        var inputStream = new FileUploadDS();
                        var fileName = fDS.Id;
                        inputStream.Id = fileName;
                        inputStream.Name = fDS.Name;
                        inputStream.Data = stream;
                        // Metadata is rebuilt rather than copied: the creator is the current login
                        // user, the created date is the current date and TransId is 0. Only the
                        // module id, type, field id and content type come from the input item.
                        inputStream.fileMetaData.CreatedBy = Helper.LoginUserId.ToString();
                        inputStream.fileMetaData.CreatedDate = FPayDate.GetCurrentDate(false).ToString();
                        inputStream.fileMetaData.Id = fileName;
                        inputStream.fileMetaData.iModuleId = fDS.fileMetaData.iModuleId;
                        inputStream.fileMetaData.iType = fDS.fileMetaData.iType;
                        inputStream.fileMetaData.TransId = 0;
                        inputStream.fileMetaData.ContentType = contentType;
                        inputStream.fileMetaData.iFieldId = fDS.fileMetaData.iFieldId;
                                FileSystemDBRequest request = new FileSystemDBRequest();
                                request.DataObject = inputStream;
                                objService.UploadFile(request);
               


                        // The stream is closed right after UploadFile returns.
                        stream.Close();
                    }

                }
            }


        }
    }
}
