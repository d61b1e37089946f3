/*
 * Provides read and upload endpoints for the transaction screens. Get builds a screen model,
 * GetComboValue fills combo lists from either the masters model or the common combo list,
 * SaveFileUpLoad stores posted files through the file-system DB service, and
 * GetAPIVersionInformation reports the assembly version. Every action wraps its result in a
 * ResponseDS, sets SUCCESS status when it works, and on failure logs the exception and adds its
 * message as an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class TransactionRenderController : BaseController
    {
          
         public ResponseDS Get( int iModuleId, int iRecordId = 0)
         {
            ResponseDS objRes = new ResponseDS();

            try
            {
                 object outputData = null;
                TransactionRenderModel objdyn = new TransactionRenderModel();

                // iRecordId defaults to 0 when the caller leaves it out of the query.
                outputData = objdyn.GetTransactionModel(iModuleId, iRecordId );

                objRes.count = 1;
                objRes.records = outputData;
                objRes.status = (int)HelperMethods.StatusCodes.SUCCESS;

            }
            catch (Exception ex)
            {
                objRes.errors.Add(new ErrorDS() {message = ex.Message });
                Logger.Error(ex);
            }
           
             return objRes;
         }

        public ResponseDS GetComboValue(int iLinkId, string sSearchKey, string sCondition = null, int iParentId = 0, int iDataTypeId = 0, string sComboCondition = null, int iType = 0)
        {
            ResponseDS objRes = new ResponseDS();
            object outputData = null;
            try
            {
                List<Focus.HRMS.DS.IdValuePair<string>> outpuList = new List<Focus.HRMS.DS.IdValuePair<string>>();
                Focus.HRMS.UI.Controllers.ComboData objData = new Focus.HRMS.UI.Controllers.ComboData();
                objData.moduleid = iLinkId;
                objData.searchkey = sSearchKey;
                objData.parentid = iParentId;
                objData.cond = sCondition;
                objData.selecttype = "1";
                
                // A ComboMaster data type, or iLinkId 2999 with any data type, goes to the masters
                // path. Data types that match neither branch return an empty list that still has
                // SUCCESS status.
                if (iDataTypeId == (int)Focus.HRMS.DS.Helper.DataType.ComboMaster || iLinkId == 2999)
                {
                    outpuList = new Focus.HRMS.UI.Models.MastersModel(objData) { iParentId = iParentId }.RenderMasters1();
                }
                else if (iDataTypeId == (int)Focus.HRMS.DS.Helper.DataType.ComboMasterParent)
                {
                    // For ComboMasterParent, a positive iType or iLinkId uses the masters path as
                    // well. Only when both are 0 or below does it fall back to
                    // CommonController.GetComboList, which takes sComboCondition and a searchkey
                    // normalised by GetStringValue, and whose string result is parsed back into
                    // id/value pairs.
                    if (iType > 0 || iLinkId > 0)
                    {
                        outpuList = new Focus.HRMS.UI.Models.MastersModel(objData) { iParentId = iParentId }.RenderMasters1();
                    }
                    else
                    {
                        Focus.HRMS.UI.Controllers.CommonController objCont = new Focus.HRMS.UI.Controllers.CommonController();
                        Focus.HRMS.UI.Controllers.ComboData objdat = new Focus.HRMS.UI.Controllers.ComboData();
                        objdat.cond = sComboCondition;
                        objdat.searchkey = Focus.HRMS.DS.Helper.GetStringValue(sSearchKey);
                        objdat.selecttype = "1";
                        outpuList = Focus.HRMS.DS.Helper.GetComboListFromString(objCont.GetComboList(objdat,11, sCondition, iLinkId, null, null));
                    }

                }
                outputData = outpuList;

                objRes.count = 1;
                objRes.records = outputData;
                objRes.status = (int)HelperMethods.StatusCodes.SUCCESS;

            }
            catch (Exception ex)
            {
                objRes.errors.Add(new ErrorDS() { message = ex.Message });
                Logger.Error(ex);
            }

            return objRes;
        }

        [System.Web.Mvc.Route("api/Files/Upload")]
        public ResponseDS SaveFileUpLoad(int iModuleId = 0, string ContentType = null, string iFieldId = null)
        {
            ResponseDS objRes = new ResponseDS();
            List<Focus.HRMS.DS.FileUploadDS> File_meta = new List<FileUploadDS>();
            try
            {
                var httpRequest = HttpContext.Current.Request;
                if (httpRequest.Files.Count > 0)
                {
                    foreach (string file in httpRequest.Files)
                    {
                        var postedFile = httpRequest.Files[file];
                        // Only the part after the last '\' or '/' is kept, because some clients
                        // send a full client-side path as the file name.
                        string filename = postedFile.FileName.Split('\\').LastOrDefault().Split('/').LastOrDefault();
                        String path = Focus.HRMS.DS.Helper.GetTempPath + filename;
                        // The file is first saved to the temp path under its own name, so a second
                        // upload with the same name replaces the earlier temp copy.
                        postedFile.SaveAs(path);

                        Focus.HRMS.DS.Service.IMongoDB IMongoDBService = Focus.HRMS.Infrastructure.Factory.GetObject<Focus.HRMS.DS.Service.IMongoDB>("FileSysDBService");
                        string id = string.Empty;
                        string sType = string.Empty;
                        sType = ContentType;
                        BinaryReader b = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read));
                        Byte[] bytes;
                        FileInfo fi = new FileInfo(path);
                        long numBytes = fi.Length;
                        // The whole temp file is read into memory, which limits a single file to
                        // what fits in an int-sized byte array.
                        bytes = b.ReadBytes((int)numBytes);
                        b.Close();

                        MemoryStream ms = new MemoryStream(bytes);
                        ms.Write(bytes, 0, bytes.Length);
                        // Position is reset to 0 so the service reads the stream from its start.
                        ms.Position = 0;
                        // The name is split on '_': the first part becomes the id and the last
                        // part becomes the stored name. For example, "123_x_report.pdf" gives Id
                        // "123" and Name "report.pdf"; a name with no '_' uses the whole name for
                        // both.
                        String[] sFileDetails = filename.Split('_');
                        Focus.HRMS.DS.FileUploadDS objUploadDS = new Focus.HRMS.DS.FileUploadDS();
                        string sId = sFileDetails[0];
                        objUploadDS.Id = sId;
                        objUploadDS.Name = sFileDetails[sFileDetails.Length - 1];
                        objUploadDS.Data = ms;
                        objUploadDS.fileMetaData.CreatedBy = Focus.HRMS.DS.Helper.LoginUserId.ToString();
                        objUploadDS.fileMetaData.CreatedDate = Focus.HRMS.DS.FPayDate.GetCurrentDate().ToString();
                        objUploadDS.fileMetaData.Id = sId;
                        objUploadDS.fileMetaData.iModuleId = iModuleId;
                        objUploadDS.fileMetaData.iType = 0;
                        objUploadDS.fileMetaData.TransId = 0;
                        objUploadDS.fileMetaData.ContentType = sType;
                        objUploadDS.fileMetaData.iFieldId = iFieldId;


                        Focus.HRMS.DS.Messages.FileSystemDBRequest request = new Focus.HRMS.DS.Messages.FileSystemDBRequest();
                        request.DataObject = objUploadDS;
                        IMongoDBService.UploadFile(request);


                        ms.Close();
                    }
                }

                // SUCCESS is reported even when the request held no files.
                objRes.count = 1;
                objRes.records = null;
                objRes.status = (int)HelperMethods.StatusCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                objRes.errors.Add(new ErrorDS() { message = ex.Message });
                Logger.Error(ex);
            }
            return objRes;

        }
        

        public ResponseDS GetAPIVersionInformation()
        {
            ResponseDS objRes = new ResponseDS();

            try
            {
                List<KeyValue> keyValues = new List<KeyValue>();
                string version = this.GetType().Assembly.GetName().Version.ToString();
                // The build date is taken as the last write time of the assembly file, formatted
                // for example as "05 March 2024 8:30 AM".
                DateTime buildDate = System.IO.File.GetLastWriteTime(this.GetType().Assembly.Location);
                string buildVersionDate = buildDate.ToString("dd MMMM yyyy h:mm tt");
                keyValues.Add(new KeyValue { Key = "Version", Value = version });
                keyValues.Add(new KeyValue { Key = "VersionDate", Value = buildVersionDate });

                objRes.count = 1;
                // records is a JSON string of the key/value list, not the list object itself.
                objRes.records = Focus.HRMS.DS.Helper.ObjectToJSON(keyValues);
                objRes.status = (int)HelperMethods.StatusCodes.SUCCESS;

            }
            catch (Exception ex)
            {
                objRes.errors.Add(new ErrorDS() { message = ex.Message });
                Logger.Error(ex);
            }
            return objRes;
        }
        
    }
}
