/*
 * Holds the answer payload exchanged with the HCM server and the HTTP helpers that carry questions
 * and Cube.js queries. ExecuteMethod serializes an AIResult to JSON, posts it to the server's
 * ProcessFulfillmentData route and returns the raw response text. ExecuteCubejsQuery serializes a
 * Cubejs query, URL-encodes it, sends it with GET to a Cube.js load endpoint on localhost and
 * deserializes the reply into CubejsResponse. GetCubeJsQuery produces the same encoded query text
 * without sending it. The network methods report failure through the ref error string instead of
 * throwing, and they log entry, exit and exceptions while WebConfig.WriteLog is positive.
 */
using VelmeTra.Models;
using HrmsApi.Models;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;

namespace VelmeTra
{
    /// <summary>
    /// Layout of one result column: its heading text plus byte-sized alignment and size values.
    /// </summary>
    [Serializable]
    public class AIDataColumnInfo
    {
      public Byte   iAlignment { get; set; }
      public Byte   iSize { get; set; }
      public String strHeading { get; set; }
    }

    [Serializable]
    public class AIResult
    {

      public AIResultType  Type { get; set; }
      
      public Byte GraphType { get; set; }
      public String Question { get; set; }
      public AIDataColumnInfo[] ColumnInfo { get; set; }
      public object[][] DataRows { get; set; }
      public object Json { get; set; }
      public Boolean Followup { get; set; }
      public String DataQuery { get; set; }
      public String ParseInfo { get; set; }
      public String SessionId { get; set; }

      /// <summary>
      /// Defaults give Type None, no follow-up and empty strings for DataQuery, ParseInfo and
      /// SessionId. ColumnInfo, DataRows, Json and Question stay null until a caller sets them.
      /// </summary>
      public AIResult()
      {
          Type = AIResultType.None;
          GraphType = 0;
          ColumnInfo = null;
          DataRows = null;
          Json = null;
          Followup = false;
          DataQuery = String.Empty;
          ParseInfo = String.Empty;
          SessionId = String.Empty;
      }

      /// <summary>
      /// sError is cleared first, so afterwards an empty sError means the POST completed and a
      /// non-empty one carries the exception message. sURL is the server base address, to which the
      /// route is appended.
      /// </summary>
      public static String ExecuteMethod(String sURL, AIResult objData, ref String sError)
      {
          String sResponse     = String.Empty;
          String sLogMessage   = String.Empty;
          HttpWebRequest Http  = null;
          Byte[]         bData = null;

          try
          {
              sError = String.Empty;
              sURL = sURL + "/HCM/ProcessFulfillmentData";

              if (WebConfig.WriteLog > 0)
              {
                  sResponse = String.Format("[VelmeTra-AIResult-ExecuteMethod-Enter][URL-{0}][Question-{1}][Type-{2}][Session-{3}]",
                                             sURL, Convert.ToString(objData.Question), Convert.ToString(objData.Type), Convert.ToString(objData.SessionId));
                  DialogFlowGlobal.LogFile(DialogFlowGlobal.AILogFileName, sResponse);
              }

              Http = (HttpWebRequest)WebRequest.Create(sURL);
              Http.Method = "POST";

              // JavaScriptSerializer rejects output longer than MaxJsonLength, so raising the
              // limit to Int32.MaxValue lets results with many data rows through.
              sLogMessage = new JavaScriptSerializer()
                          { 
                            MaxJsonLength = Int32.MaxValue 
                          }.Serialize(objData);
              
              // ContentLength must equal the encoded byte count.
              bData = Encoding.UTF8.GetBytes(sLogMessage);
              Http.ContentType = "application/json; charset=UTF-8";
              Http.ContentLength = bData.Length;
              // The body must be written and the request stream closed before GetResponse, which
              // is what sends the request.
              using (Stream stream = Http.GetRequestStream())
              {
                 stream.Write(bData, 0, bData.Length);       
              }
              // GetResponse throws WebException for error status codes as well as for connection
              // failures, so both end in the catch below.
              var responseLog        = Http.GetResponse();
              var streamReaderLog    = new StreamReader(responseLog.GetResponseStream());
              sResponse              = streamReaderLog.ReadToEnd();       
          }
          catch (Exception ex)
          {
              sError = ex.Message;
              if (WebConfig.WriteLog > 0)
              {
                  sLogMessage = String.Format("[VelmeTra-AIResult-ExecuteMethod-Exception][URL-{0}][Question-{1}][Type-{2}][Session-{3}][Exception-{4}]",
                                               sURL, Convert.ToString(objData.Question), Convert.ToString(objData.Type), Convert.ToString(objData.SessionId), ex.Message);
                  DialogFlowGlobal.LogFile(DialogFlowGlobal.AILogFileName, sLogMessage);
              }
              return sResponse;
          }

          if (WebConfig.WriteLog > 0)
          {
              sLogMessage = String.Format("[VelmeTra-AIResult-ExecuteMethod-Exit][URL-{0}][Question-{1}][Type-{2}][Session-{3}][Data-{4}]",
                                           sURL, Convert.ToString(objData.Question), Convert.ToString(objData.Type), Convert.ToString(objData.SessionId), Convert.ToString(sResponse));
              DialogFlowGlobal.LogFile(DialogFlowGlobal.AILogFileName, sLogMessage);
          }

          return sResponse;
      }

      /// <summary>
      /// HttpUtility.UrlEncode writes percent escapes in lowercase hex and spaces as '+'. The regex
      /// uppercases only the escapes, so {"a":1} becomes %7B%22a%22%3A1%7D.
      /// </summary>
      private static String UrlEncodeUpperCase(String value)
      {
          value = HttpUtility.UrlEncode(value);
          return Regex.Replace(value, "(%[0-9a-f][0-9a-f])", c => c.Value.ToUpper());
      }

      /// <summary>
      /// Returns null when the request or the deserialization fails, with the exception message in
      /// sError. Query travels in the URL's query string, and objData only feeds the log lines.
      /// </summary>
      public static CubejsResponse ExecuteCubejsQuery(Cubejs Query, AIResult objData, ref String sError)
      {
          String sCubejsUrl    = String.Empty;
          String sResponse     = String.Empty;
          String sLogMessage   = String.Empty;
          CubejsResponse resp  = null;


          try
          {
              sError = String.Empty;
            
              String sCubejsQuery = JsonConvert.SerializeObject(Query);
              // The C# filter type names its key Operator, while the Cube.js filter key is the
              // lowercase operator. The replacement runs over the whole JSON text, values
              // included.
              if (sCubejsQuery.Contains("Operator"))
              {
                  sCubejsQuery = sCubejsQuery.Replace("Operator", "operator");
              }

              String strCubejsQuery = UrlEncodeUpperCase(sCubejsQuery);
              sCubejsUrl += "http://localhost:4000/cubejs-api/v1/load?query=";
              sCubejsUrl += strCubejsQuery;

              if (WebConfig.WriteLog > 0)
              {
                  sResponse = String.Format("[VelmeTra-AIResult-ExecuteMethod-Enter][URL-{0}][Question-{1}][Type-{2}][Session-{3}]",
                                             sCubejsUrl, Convert.ToString(objData.Question), Convert.ToString(objData.Type), Convert.ToString(objData.SessionId));
                  DialogFlowGlobal.LogFile(DialogFlowGlobal.AILogFileName, sResponse);
              }

              HttpWebRequest Http = (HttpWebRequest)WebRequest.Create(sCubejsUrl);

              // Cube.js reads its API token from the Authorization header.
              Http.Headers.Add("Authorization", "<CUBEJS_API_TOKEN>");
              Http.Method = "GET";
              Http.ContentType = "application/json; charset=UTF-8";

              var responseLog        = Http.GetResponse();
              var streamReaderLog    = new StreamReader(responseLog.GetResponseStream());
              sResponse              = streamReaderLog.ReadToEnd();
              // A response body that is not valid JSON throws here and is handled by the catch
              // like a network failure.
              resp = Newtonsoft.Json.JsonConvert.DeserializeObject<HrmsApi.Models.CubejsResponse>(sResponse.ToString());
          }
          catch (Exception ex)
          {
              sError = ex.Message;
              if (WebConfig.WriteLog > 0)
              {
                  sLogMessage = String.Format("[CubeJS-CubeJSResult-ExecuteMethod-Exception][URL-{0}][Question-{1}][Type-{2}][Session-{3}][Exception-{4}]",
                                               sCubejsUrl, Convert.ToString(objData.Question), Convert.ToString(objData.Type), Convert.ToString(objData.SessionId), ex.Message);
                  DialogFlowGlobal.LogFile(DialogFlowGlobal.AILogFileName, sLogMessage);
              }
              return resp;
          }

          if (WebConfig.WriteLog > 0)
          {
              sLogMessage = String.Format("[CubeJS-CubeJSResult-ExecuteMethod-Exit][URL-{0}][Question-{1}][Type-{2}][Session-{3}][Data-{4}]",
                                           sCubejsUrl, Convert.ToString(objData.Question), Convert.ToString(objData.Type), Convert.ToString(objData.SessionId), Convert.ToString(sResponse));
              DialogFlowGlobal.LogFile(DialogFlowGlobal.AILogFileName, sLogMessage);
          }

          return resp;
      }

      /// <summary>
      /// Applies the same serialization, key renaming and encoding as ExecuteCubejsQuery but
      /// returns only the encoded query text, without the endpoint address. EmployeeDetails stores
      /// this text in a result row instead of running it.
      /// </summary>
      public static String GetCubeJsQuery(Cubejs Query)
       {
          String sCubejsQuery = JsonConvert.SerializeObject(Query);
          if (sCubejsQuery.Contains("Operator"))
          {
              sCubejsQuery = sCubejsQuery.Replace("Operator", "operator");
          }
          return UrlEncodeUpperCase(sCubejsQuery);
      }
    }
}
