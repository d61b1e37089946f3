/*
 * Static helpers for reading a request. GetCoId finds a company code in a session id and decodes
 * it from base 36 into a number. The Extract methods turn intent parameter values, often JSON
 * text, into strings, lists or dictionaries. The date methods pack a year, month and day into one
 * integer and unpack it again. GetTagNames keeps the value it fetches from Pronghorn in the
 * ASP.NET session; apart from that entry and the month-name table the class holds no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Net.Http;
using Google.Apis.Dialogflow.v2;
using System.Data.SqlClient;



using System.Web.Security;




using System.Xml.XPath;

using System.Web.UI.WebControls;
using System.Web.UI;
using System.Drawing.Imaging;

using System.Runtime.CompilerServices;




using Focus.Web.Focus8;



using System.Web.SessionState;

using Focus.Security.DataStructs;

using Newtonsoft.Json;
using Focus.HRMS.DS;
using Focus.Web.Mvc.Session;
using FWebControls;

namespace VelmeTra.Models
{
    public class FCommon
    {
        /// <summary>
        /// Takes the fifth '/'-separated segment and its first '^' token: for "a/b/c/d/1A^x" the
        /// code is "1A", which decodes to 46. A segment without '^' falls back to WebConfig.CoID. A
        /// missing segment, or any other throw, returns 0 and is logged only when
        /// WebConfig.WriteLog is positive.
        /// </summary>
        public static int GetCoId(String sSessionid)
        {
            String szCoid = string.Empty;
            String[] SessionTokens = null;
            int iCoId = 0;
            try
            {
               
                SessionTokens = sSessionid.Split('/')[4].Split('^');
                if (SessionTokens != null && SessionTokens.Length > 1)
                {
                    
                    szCoid = SessionTokens[0];
                }
                else
                {
                    szCoid = WebConfig.CoID;
                }
                
                iCoId = GetCompanyId(szCoid);


            }
            catch (Exception ex)
            {                if (WebConfig.WriteLog > 0)
                {
                    szCoid = String.Format("[VelmeTra-AIResult-GetCoId-Exception][{0}]", ex.Message);
                    DialogFlowGlobal.LogFile(DialogFlowGlobal.AILogFileName, szCoid, true);
                }
            }
            return iCoId;
        }

        /// <summary>
        /// Reads the code as base 36 over digits and then uppercase letters, with the last
        /// character as the units place: "1A" is 10 + 1*36 = 46, "10" is 36, and "" is 0. IndexOf
        /// gives -1 for any character outside that set, such as a lowercase letter, and that -1 is
        /// added in like a digit.
        /// </summary>
        public static int GetCompanyId(String sCompanyCode)
        {
            String chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            char[] charArray = sCompanyCode.ToCharArray();
            Array.Reverse(charArray);
            Int32 val = 0;

            for (int i = 0; i < charArray.Length; i++)
            {
                int iDigit = chars.IndexOf(charArray[i]);
                val += Convert.ToInt32(iDigit * Math.Pow(36, i));
            }

            return val;

        }



        /// <summary>
        /// Index 0 is January, so month number m reads as szMonths[m - 1].
        /// </summary>
        public static string[] szMonths =
        {
            "January",
            "February",
            "March",
            "April",
            "May",
            "June",
            "July",
            "August",
            "September",
            "October",
            "November",
            "December"
        };


    
        public static bool IsPRLO(int type)
        {

            int[] btypes = { 3, 4, 10, 11, 12, 13, 14, 15, 18, 19, 20, 22, 25, 27, 29, 30, 34, 38 };
            for (int i = 0; i < btypes.Length; i++)
            {
                if (type == btypes[i])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// A missing, null or empty value gives an empty list. Text that is not a JSON array of
        /// strings, or a null Parameters, lands in the catch and returns null instead.
        /// </summary>
        public static List<string> ExtractEntityList(IDictionary<string, object> Parameters, string key)
        {
            List<string> value = null;
            try
            {
                object obj = null;
                Parameters.TryGetValue(key, out obj);

                if(obj == null || obj.ToString() == "")
                {
                    return new List<string>();
                }
                value = JsonConvert.DeserializeObject<List<string>>(obj.ToString());
            }
            catch
            {
            }
            return value;

        }

        /// <summary>
        /// Every failure path returns the empty dictionary created first, because the assignment
        /// never runs when deserialization throws.
        /// </summary>
        public static Dictionary<string, string> ExtractEntityKeyValue(IDictionary<string, object> Parameters, string key)
        {
            Dictionary<string, string> value = new Dictionary<string, string>();
            try
            {
                object obj = null;
                Parameters.TryGetValue(key, out obj);

                if (obj == null || obj.ToString() == "")
                {
                    return value;
                }
                value = JsonConvert.DeserializeObject<Dictionary<string, string>>(obj.ToString());
            }
            catch
            {
            }
            return value;
        }


        /// <summary>
        /// Keeps the first quoted run. It steps past the first ' or ", then past any quotes that
        /// follow at once, and stops at the next quote; with no quote at all the whole string is
        /// kept. So ["abc", "def"] gives abc, '' gives "" and [] gives "" through the final check.
        /// </summary>
        public static String RemoveAPostophies(String val)
        {


            int a, m, n = val.Length;


            for (a = 0; a < n; a++)
            {
                if (val[a] == '\'' || val[a] == '"') break;
            }
            if (a == n)
            {
                a = 0;
            }
            else
            {
                a++;
            }



            for (; a < n; a++)
            {
                if (val[a] != '\'' && val[a] != '"') break;
            }

            for (m = a; m < n; m++)
            {
                if (val[m] == '\'' || val[m] == '"') break;
            }



            if (m - a <= 0)
            {
                val = "";
            }
            else
            {
                val = val.Substring(a, m - a);
            }

            if (val == "[]")
            {
                return "";
            }

            return val;
        }

        /// <summary>
        /// A missing key or an empty value throws inside the try and yields "". Text starting with
        /// '[' loses its outer brackets, and if a '{' remains only the part from the first '{' to
        /// the first '}' is kept: [{"a":1},{"b":2}] becomes {"a":1}.
        /// </summary>
        public static String ExtractJason(IDictionary<string, object> Parameters, string key)
        {
            try
            {
                String val = Parameters[key].ToString();
                int n = val.Length, m;

                if (val[0] == '[')
                {
                    if (val[n - 1] == ']')
                    {
                        val = val.Substring(1, n - 2);
                    }
                    m = val.IndexOf('{');
                    if (m != -1)
                    {
                        int bpos = val.IndexOf('}');
                        val = val.Substring(m, bpos - m + 1);
                    }
                }

                if (val == "[]")
                {
                    val = "";
                }

                return val;
            }
            catch
            { }
            return "";
        }
        /// <summary>
        /// Expects at least 8 digits in yyyyMMdd order and packs them as year&lt;&lt;16 |
        /// month&lt;&lt;8 | day: year 1, month 2, day 3 gives 65536 + 512 + 3 = 66051. Shorter or
        /// non-numeric text throws.
        /// </summary>
        public static int ConvertDateToFocus(string strdt)
        {
            int y = Convert.ToInt32(strdt.Substring(0, 4));
            int m = Convert.ToInt32(strdt.Substring(4, 2));
            int d = Convert.ToInt32(strdt.Substring(6, 2));
            return (y << 16) | (m << 8) | d;
        }
        /// <summary>
        /// Unpacks the same layout as day-month-year with no zero padding, so 66051 becomes
        /// "3-2-1".
        /// </summary>
        public static string FocusDateToString(int dt) {
            return string.Format("{0}-{1}-{2}", dt & 0xFF, (dt >> 8) & 0xFF, dt >> 16);
        }

        /// <summary>
        /// Day and month are not masked, so a value of 256 or more spills into the field above it.
        /// </summary>
        public static int ConvertDateToFocus(int iDay, int iMonth, int iYear)
        {
            int iDate = 0;
            iDate = iYear << 16;
            iDate = iDate | (iMonth << 8); 
            iDate = iDate | iDay ; 
            return iDate;


        }

        /// <summary>
        /// The session copy is returned whatever iCoId is passed. Pronghorn is queried only when
        /// that entry is absent or empty. With no session, HttpContext.Current or Session throws
        /// and the catch leaves TagNames null, so every call fetches again.
        /// </summary>
        public static string GetTagNames(Int32 iCoId)
        {
            string TagNames;
            try
            {
                TagNames = System.Web.HttpContext.Current.Session["TagNames"] as String;
            }
            catch
            {
                TagNames = null;
            }
            if (TagNames == null || TagNames.Length == 0)
            {
                TagNames = Pronghorn.GetTagNamesPH(iCoId);
                    try
                {
                    System.Web.HttpContext.Current.Session["Chk"] = 110;
                    System.Web.HttpContext.Current.Session["TagNames"] = TagNames;
                }
                catch
                {
                }
            }
            return TagNames;
        }

        /// <summary>
        /// The value of an intent parameter as text, "" when it is missing; a value that is not a string (a list,
        /// a number) is its text as RemoveAPostophies reads it: a list's first item, "" for an empty list.
        /// </summary>
        public static string ExtractEntity(IDictionary<string, object> Parameters, string key)
        {
            object obj = null;
            if (!Parameters.TryGetValue(key, out obj) || obj == null)
                return "";
            if (obj is string)
                return (string)obj;
            // Invariant culture keeps number text the same on any server locale, for example 1.5
            // rather than 1,5.
            return RemoveAPostophies(Convert.ToString(obj, System.Globalization.CultureInfo.InvariantCulture));
        }






    }





}
