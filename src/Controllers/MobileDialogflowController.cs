/*
 * Serves the chatbot with four actions: an employee's history, dialog-flow settings with master
 * fields and the newest record's attachment, the company's schema cubes, and a query run from a
 * posted measure and dimension spec. Each action builds its repository through Factory by name and
 * returns a ResponseDS. LoadDialogFlowDetails also writes the attachment to a temp file and hands
 * its path back in Message, so the client reads the file from that path.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using HrmsApi.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using global::System.Web.Mvc;
using System.IO;
using System.Web.UI;
using System.Data;
using Focus.HRMS.DS.Service;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.UI.Controllers;


namespace HrmsApi.Controllers
{
    [System.Web.Mvc.Route("api/[controller]/[action]")]
    public class MobileDialogflowController : BaseController
    {
        [System.Web.Http.HttpGet]
        [System.Web.Http.ActionName("GetChatbotHistory")]
        public ResponseDS GetChatbotHistory(string iMasterId)
        {
            ResponseDS response = new ResponseDS();

            IDashboardRepository DL = Factory.GetObject<IDashboardRepository>("DashboardRepository");
            string sModuleName = "";

            // A positive parsed id selects that employee. Zero or less falls back to the logged-in
            // employee, so an id of 0 returns the caller's own history.
            int iEmpId = Helper.GetIntValue(iMasterId) > 0 ? Helper.GetIntValue(iMasterId) : Helper.LoginEmpId;
            response.records =DL.GetChatbotHistory(iEmpId, sModuleName);
            response.status = 1;
            return response;
        }

        [System.Web.Http.HttpGet]
        [System.Web.Http.ActionName("LoadDialogFlowDetails")]
        public ResponseDS LoadDialogFlowDetails(string sCompCode,bool IsDialogflowCX)
        {
            DialogFlowModelDS _model = new DialogFlowModelDS();
            IDashboardRepository DL;
            DL = Factory.GetObject<IDashboardRepository>("DashboardRepository");
            IMongoDB _mongoDb;
            ResponseDS response = new ResponseDS();
            _mongoDb = Factory.GetObject<IMongoDB>("FileSysDBService");
            string errors = "";
            _model.lstDialogFlowDS = DL.LoadDialogFlowDetails(IsDialogflowCX,errors);


            TransactionController _tc = new TransactionController();
            // Master fields come from TransactionController for the given company code and are
            // loaded whether or not the dialog-flow lookup reported errors.
            _model.lstMasterFields = _tc.GetCommonMasterFields(sCompCode);
            if (!string.IsNullOrEmpty(errors))
            {
                response.Message = errors;
            }
            else
            {
                // Only the last dialog-flow record gets an attachment: its FileUploadGUID is
                // looked up under _id in the file store, and earlier records are left as loaded.
                if (_model.lstDialogFlowDS.Count > 0)
                {
                    FileSystemDBRequest req = new FileSystemDBRequest();
                    req.DataObject = new FileUploadDS();

                    FileSystemDBResponse res = new FileSystemDBResponse();
                    req.Params.Add("_id", _model.lstDialogFlowDS[_model.lstDialogFlowDS.Count - 1].FileUploadGUID);
                    res = _mongoDb.FindFile(req.Params, false);
                    // If no file is found, nothing is written and Message stays unset, while
                    // status is still 1.
                    if (res.DataObject != null)
                    {
                        _model.lstDialogFlowDS[_model.lstDialogFlowDS.Count - 1].sAttachment = ((FileUploadDS)res.DataObject).Name;
                        // The temp path is the value of Helper.GetTempPath joined directly to the
                        // stored file name. FileMode.Create overwrites any existing file with that
                        // name.
                        string stempPath = Helper.GetTempPath + ((FileUploadDS)res.DataObject).Name;

                        #region Copy MemoryStream to local disk
                        // The stored stream is turned into a byte array, and those bytes are what
                        // get written to disk.
                        Byte[] bytes = Helper.StreamToByteArray(((FileUploadDS)res.DataObject).Data);
                        using (BinaryReader binaryReader = new BinaryReader(((FileUploadDS)res.DataObject).Data))
                        {
                            binaryReader.Read(bytes, 0, bytes.Length);
                        }
                        MemoryStream msInput = new MemoryStream(bytes);
                        msInput.Write(bytes, 0, bytes.Length); msInput.Position = 0;

                        FileStream fileop = new FileStream(stempPath, FileMode.Create);
                        BinaryWriter bw = new BinaryWriter(fileop);
                        bw.Write(bytes); bw.Flush(); fileop.Close(); msInput.Close();
                        #endregion

                        _model.lstDialogFlowDS[_model.lstDialogFlowDS.Count - 1].FilePath = stempPath;
                        // The local path is returned in Message and also kept in FilePath on the
                        // record.
                        response.Message = stempPath;

                    }
                }
            }

            response.records = _model;
            response.status = 1;
            return response;
        }

        [System.Web.Http.HttpGet]
        [System.Web.Http.ActionName("GetSchema")]
        public ResponseDS GetSchema()
        {
            ResponseDS response = new ResponseDS();
            List<DynamicSchemaCubeDS> dynamicSchemaCubeDss;
            IPayBatchRepository DL = Factory.GetObject<IPayBatchRepository>("PayBatchRepository");
            
            // The schema is loaded for the current company code.
            dynamicSchemaCubeDss = DL.GetSchema(Helper.GetCompanyCode);
            response.records = dynamicSchemaCubeDss;
            response.status = 1;
            return response;
        }

        [System.Web.Mvc.HttpPost]
        public ResponseDS Set()
        {
            ResponseDS responseDS = new ResponseDS();
            string errors = string.Empty;
            try
            {
                
                List<string> lstMeasures = new List<string>();
                List<string> lstDimensions = new List<string>();
                List<string> lstSegments = new List<string>();
                // The chart type is always table; it is not read from the body.
                string sChartType = "table";
                List<object> lstTimeDimensions = new List<object>();
                List<object> lstFilters = new List<object>();
                string SIntentName = string.Empty;

                // The body is read synchronously and parsed into a map. Each list key that is
                // missing or empty leaves its list empty.
                Dictionary<string, object> _values = Helper.JSONToObject<Dictionary<string, object>>(Request.Content.ReadAsStringAsync().Result);

                SIntentName = Helper.GetStringValue(Helper.GetDictionaryValue(_values, "sIntentName"));
                // A present value that is not an ArrayList, or a measure, dimension or segment
                // entry that is not a string, throws and ends the action in the catch block.
                ArrayList lstMeasure = (ArrayList)Helper.GetDictionaryValue(_values, "lstMeasures");
                ArrayList lstDimension = (ArrayList)Helper.GetDictionaryValue(_values, "lstDimensions");
                ArrayList lstSegment = (ArrayList)Helper.GetDictionaryValue(_values, "lstSegments");
                ArrayList lstTimeDimension = (ArrayList)Helper.GetDictionaryValue(_values, "lstTimeDimensions");
                ArrayList lstFilter = (ArrayList)Helper.GetDictionaryValue(_values, "lstFilters");
                if(lstMeasure != null && lstMeasure.Count>0)
                {
                    lstMeasures = lstMeasure.Cast<string>().ToList();
                }
                if (lstDimension != null && lstDimension.Count > 0)
                {
                    lstDimensions = lstDimension.Cast<string>().ToList();                    
                }
                if (lstSegment != null && lstSegment.Count > 0)
                {
                    lstSegments = lstSegment.Cast<string>().ToList();
                }

                if(lstTimeDimension!=null && lstTimeDimension.Count > 0)
                {
                    lstTimeDimensions = lstTimeDimension.Cast<object>().ToList();
                }

                if (lstFilter != null && lstFilter.Count > 0)
                {
                    lstFilters = lstFilter.Cast<object>().ToList();
                }
                IDashboardRepository DL = Factory.GetObject<IDashboardRepository>("DashboardRepository");
                // The repository's string result is kept in errors and returned as records.
                errors = DL.GetQueryResultSet(lstMeasures, lstDimensions, lstSegments, sChartType, lstTimeDimensions, lstFilters, SIntentName);
                responseDS.status = 1;
            }
            catch (Exception) { }
            // records is set even after an exception, carrying whatever errors held, but status is
            // only set to 1 when the query call completed.
            responseDS.records = errors;
            return responseDS;
        }
    }
}
