/*
 * Reads a company's employees and facial-recognition records through the common repository, and
 * attaches stored image bytes to each facial-recognition record from the file-system document
 * service. GetEmployees runs a fixed query for employees whose iEmployeeStatus is 61. It stamps
 * every row with the numeric company id that GetCompanyId derives from the company code.
 * GetEmployeeImages loads all rows of tPay_FacialRecognition, then for each one with a positive
 * transaction id fetches the metadata files of the facial-recognition screen and copies each
 * file's stream into a byte array. Repository errors surface as InvalidOperationException, while
 * file-service errors are only logged.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Focus.HRMS.DS
{
    public class VideoCaptureDS
    {
        public VideoCaptureDS() { }

        /// <summary>
        /// Returns an empty list when no rows match. The company id is computed once from the code
        /// and copied into each employee, so it does not come from the query.
        /// </summary>
        public static List<EmployeeDS> GetEmployees(string sCompanyCode)
        {
            List<EmployeeDS> employeeDSList = new List<EmployeeDS>();
            string sError = string.Empty;
            int iCompanyId = GetCompanyId(sCompanyCode);
            string strQry = string.Format(@"select iMasterId,sName,sCode from vmPay_Employee where iEmployeeStatus in (61)");
            List<RowValue> employeeRowsList = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository")
                              .GetRowValuesDirect(strQry, sCompanyCode, ref sError);
            // The repository reports failure through the ref string rather than by throwing, so
            // any non-empty text aborts before rows are read.
            if (sError != string.Empty)
                throw new InvalidOperationException(sError);
            if (employeeRowsList.Count > 0)
            {
                employeeRowsList.ForEach(p =>
                {
                    EmployeeDS objEmp = new EmployeeDS();
                    objEmp.iMasterId = Helper.GetIntValue(p["iMasterId"]);
                    objEmp.sName = Helper.GetStringValue(p["sName"]);
                    objEmp.sCode = Helper.GetStringValue(p["sCode"]);
                    objEmp.iCompanyId = iCompanyId;
                    employeeDSList.Add(objEmp);
                });
            }

            return employeeDSList;
        }

        /// <summary>
        /// A record's fileUploadlist stays null when its transaction id is not positive or when the
        /// file service returns an error object.
        /// </summary>
        public static List<FacialRecognitionDS> GetEmployeeImages(string sCompanyCode, string sHostName = "")
        {
            string sError = string.Empty;
            List<FacialRecognitionDS> FacialRecognitionDSlist = new List<FacialRecognitionDS>();
            string strQry = string.Format(@"Select * from tPay_FacialRecognition");
            List<RowValue> employeeRowsList = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository")
                              .GetRowValuesDirect(strQry, sCompanyCode, ref sError);
            if (sError != string.Empty)
                throw new InvalidOperationException(sError);
            if (employeeRowsList.Count > 0)
            {
                employeeRowsList.ForEach(p =>
                {
                    FacialRecognitionDS facialRecognition = new FacialRecognitionDS();
                    facialRecognition.iTransId = Helper.GetIntValue(p["iTransId"]);
                    facialRecognition.sDocNo = Helper.GetIntValue(p["sDocNo"]);
                    facialRecognition.iEmpId = Helper.GetIntValue(p["iEmpId"]);
                    facialRecognition.sRemarks = Helper.GetStringValue(p["sRemarks"]);
                    FacialRecognitionDSlist.Add(facialRecognition);
                });
            }

            // One request object is reused for every record, and its TransId, module and type
            // parameters are overwritten before each lookup.
            IMongoDB fileSysDBService = Factory.GetObject<IMongoDB>("FileSysDBService");
            FileSystemDBRequest objExpRequest = new FileSystemDBRequest();
            objExpRequest.DataObject = new FileUploadDS();
            FileSystemDBResponse response = new FileSystemDBResponse();
            FacialRecognitionDSlist.ForEach(q =>
            {
                int iTransId = Helper.GetIntValue(q.iTransId);
                try
                {
                    if (iTransId > 0)
                    {
                        objExpRequest.Params["TransId"] = iTransId;
                        objExpRequest.Params["iModuleId"] = (int)PayScreens.FacialRecognition;
                        objExpRequest.Params["iType"] = 0;
                        objExpRequest.bIsMetaData = true;
                        response = fileSysDBService.FindAll(objExpRequest) as FileSystemDBResponse;
                    }
                    else
                        return;
                    if (response.ErrorObject == null)
                    {
                        q.fileUploadlist = new List<FileUploadDS>();
                        // The cast yields null when DataObject is not a List<FileUploadDS>, and
                        // the loop below then throws, which the catch logs and rethrows.
                        q.fileUploadlist = response.DataObject as List<FileUploadDS>;
                        foreach (var item in q.fileUploadlist)
                        {
                            byte[] data;
                            using (var memoryStream = new System.IO.MemoryStream())
                            {
                                // CopyTo reads from the stream's current position to its end, so
                                // DataByteArray holds everything the stream has left.
                                item.Data.CopyTo(memoryStream);
                                data = memoryStream.ToArray();
                            }
                            item.DataByteArray = data;
                        }
                    }
                    else
                    {

                        if (response.ErrorObject != null)
                        {
                            Logger.Error(response.ErrorObject.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    // Rethrowing ends the ForEach, so records after a failing one get no files and
                    // the caller receives the exception.
                    throw;
                }
            });

            return FacialRecognitionDSlist;
        }
        /// <summary>
        /// Reads the company code as a base-36 number whose digits are 0-9 then uppercase A-Z, with
        /// the rightmost character lowest. For example, "1A" is reversed to "A1", giving 10·1 +
        /// 1·36 = 46. A character outside the key, such as a lowercase letter, has index -1 and
        /// subtracts its place value. An empty code gives 0, and a null code throws on ToCharArray.
        /// A nonzero seventh character from the right makes its term exceed Int32.MaxValue, so
        /// Convert.ToInt32 throws OverflowException.
        /// </summary>
        public static int GetCompanyId(string sCompCode)
        {
            string keycode = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            char[] code = sCompCode.ToCharArray();
            Array.Reverse(code);
            int imastertoken = 0;
            for (int i = 0; i < code.Length; i++)
            {
                int n = keycode.IndexOf(code[i]);
                imastertoken += Convert.ToInt32(n * (Math.Pow(36, i)));
            }
            return imastertoken;
        }

    }
    public class EmployeeDS
    {
        public int iMasterId { get; set; }
        public string sName { get; set; }
        public string sCode { get; set; }
        public int iCompanyId { get; set; }
    }

    public class FacialRecognitionDS
    {
        public int iTransId { get; set; }
        public int sDocNo { get; set; }
        public int dDate { get; set; }
        public int iEmpId { get; set; }
        public string sRemarks { get; set; }
        /// <summary>
        /// Filled by GetEmployeeImages with the record's stored files, each carrying its bytes in
        /// DataByteArray.
        /// </summary>
        public List<FileUploadDS> fileUploadlist { get; set; }
    }
}
