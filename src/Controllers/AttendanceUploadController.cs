/*
 * Handles an attendance upload from a device, sent entirely in the request query string. The
 * string is split into comma-separated records, and each record is split on '&'. The first record
 * is a header, and every later record is a punch whose last field is a ddMMyyyyHHmmss timestamp;
 * each punch is stored through the Api_TransactionService. The reply is "$RFID=0#" when the last
 * stored punch succeeded, otherwise an error entry.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Web.Http;
using System.Net.Http;
using System.Net.Http.Headers;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class AttendanceUploadController : BaseController
    {
        public ResponseDS GetAttendanceUpload()
        {
            ResponseDS objRes = new ResponseDS();
            // Each punch record overwrites result, so only the outcome of the last record decides
            // the reply; an earlier failure followed by a success still reports success.
            int result = 0;
            string deviceserial = string.Empty;
            string punchingdatetime = string.Empty;

           // Query keeps its leading '?', so that character ends up at the start of the first
           // field of the header record.
           string data = Request.RequestUri.Query;
           
          
            Logger.Error(data, "GetAttendanceUpload", "D:\\HCMProd\\HrmsApi\\Controllers\\VideoCaptureController.cs", 72);
           
            if (string.IsNullOrEmpty(data))
            {
                objRes.errors.Add(new ErrorDS() { message = "Values are not registered" });
                return objRes;
            }
            // Every '$' and '*' anywhere in the string is removed before splitting, so these
            // characters never reach the fields.
            data=data.Replace("$", string.Empty);
            data=data.Replace("*", string.Empty);


            if (data != null)
            {
                string[] punching = data.Split(',');
                string[] splitbydevice_punching = null;
                for (int i = 0; i < punching.Count(); i++)
                {
                    splitbydevice_punching = punching[i].Split('&');
                    // The first comma-separated record holds the device serial and a count, not a
                    // punch.
                    if (i == 0)
                    {
                        //ATTENDANCE UPLOAD
                        deviceserial = splitbydevice_punching[0];
                        int count = Helper.GetIntValue(splitbydevice_punching[1]);
                        string sValue = string.Format("{0}", count);
                    }
                    else
                    {
                        int iPunchingdate = splitbydevice_punching.Count();
                        int index = iPunchingdate - 1;

                        // The last field must be at least 14 characters in ddMMyyyyHHmmss order;
                        // e.g. "05032024083015" gives day 05, month 03, year 2024 and time
                        // 08:30:15. A shorter field makes Substring throw here, before the try
                        // block, so the exception leaves the action.
                        string day = splitbydevice_punching[index].Substring(0, 2);
                        string month = splitbydevice_punching[index].Substring(2, 2);
                        string year = splitbydevice_punching[index].Substring(4, 4);
                        string hour = splitbydevice_punching[index].Substring(8, 2);
                        string minute = splitbydevice_punching[index].Substring(10, 2);
                        string second = splitbydevice_punching[index].Substring(12, 2);
                        // The field just before the timestamp is passed to SetAttendanceUpload as
                        // its first argument.
                        punchingdatetime = splitbydevice_punching[splitbydevice_punching.Count() - 2];
                        string sPunchingData = year + "-" + month + "-" + day + " " + "00:00:00";
                        string sPunchingTime = "1899-12-30" + " " + hour + ":" + minute + ":" + second;
                        iPunchingdate = index;
                        

                        try
                        {
                            if (splitbydevice_punching!=null)
                            {
                                Focus.HRMS.DS.Service.IApi_TransactionService Service = Focus.HRMS.Infrastructure.Factory.GetObject<Focus.HRMS.DS.Service.IApi_TransactionService>("Api_TransactionService");                 
                                // inTime carries only the time of day on the 1899-12-30 base date,
                                // while inDate carries the full date and time. Both are turned
                                // into ints by FPayDateTime.DateTimeToInt. Out-of-range parts such
                                // as month 13 throw here, are caught below and set result to 0.
                                DateTime inTime = new DateTime(1899, 12, 30, Helper.GetIntValue(hour),Helper.GetIntValue(minute),Helper.GetIntValue(second));
                                DateTime inDate = new DateTime(Helper.GetIntValue(year), Helper.GetIntValue(month), Helper.GetIntValue(day),Helper.GetIntValue(hour),Helper.GetIntValue(minute),Helper.GetIntValue(second));
                              
                                var Datetime = FPayDateTime.DateTimeToInt( inDate);
                                var TimeNow = FPayDateTime.DateTimeToInt(inTime);



                                result = Service.SetAttendanceUpload(punchingdatetime, Datetime, TimeNow);
                                // Any positive service return becomes 1 and anything else becomes
                                // 0.
                                if (result > 0)
                                {
                                    result = 1;
                                }
                                else
                                {
                                    result = 0;
                                }
                            }


                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex.Message, "GetAttendanceUpload", "D:\\HCMProd\\HrmsApi\\Controllers\\VideoCaptureController.cs", 131);
                            result = 0;
                        }
                    }

                }

            }
            // On success, count and status are both 1 and records holds the fixed reply string the
            // device receives.
            if (result>0)
            {
                objRes.records = "$RFID=0#";
                objRes.count = result;
                objRes.status = result;
            }
            else
            {
                
                objRes.errors.Add(new ErrorDS() { message = "Values are not registered" });
            }
                       

            return objRes;
        }


    }
}
