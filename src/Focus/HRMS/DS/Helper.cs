using Focus.HRMS.DS.Repository;
using Focus.Web.Mvc.Session;
using System;
using System.Configuration;
using System.Globalization;
using System.Web;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// Tolerant conversions shared by the models and controllers, and the values of the logged-in session.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The value as an integer; null, DBNull and values that are not numbers give 0.
        /// </summary>
        public static int GetIntValue(object value)
        {
            if (value == null || value == DBNull.Value)
                return 0;
            decimal number;
            if (value is string)
                return decimal.TryParse((string)value, NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? (int)number : 0;
            try
            {
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// The value as a string; null and DBNull give an empty string.
        /// </summary>
        public static string GetStringValue(object value)
        {
            if (value == null || value == DBNull.Value)
                return string.Empty;
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int GetBoolToInt(bool value)
        {
            return value ? 1 : 0;
        }

        /// <summary>
        /// The id of the company with the given code (the code read in base 36).
        /// </summary>
        public static int GetCompanyId(string sCompanyCode)
        {
            return VideoCaptureDS.GetCompanyId(sCompanyCode);
        }

        /// <summary>
        /// The code of the company with the given id: the id in base 36, at least three digits.
        /// </summary>
        public static string GetCompanyCodeById(int iCompanyId)
        {
            const string digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            string code = string.Empty;
            do
            {
                code = digits[iCompanyId % 36] + code;
                iCompanyId /= 36;
            } while (iCompanyId > 0);
            return code.PadLeft(3, '0');
        }

        /// <summary>
        /// 1 when self-service employees log in with the credentials of the employee master (setting
        /// UseESSCredentialsfromEmployeeMaster).
        /// </summary>
        public static int UseESSCredentialsfromEmployeeMaster()
        {
            return GetIntValue(ConfigurationManager.AppSettings["UseESSCredentialsfromEmployeeMaster"]);
        }

        /// <summary>
        /// The employee id of the login, 0 when nobody is logged in.
        /// </summary>
        public static int LoginEmpId
        {
            get { return GetIntValue(HttpContext.Current.Session["Empid"]); }
        }

        /// <summary>
        /// The ERP user id of the login, 0 when nobody is logged in.
        /// </summary>
        public static int LoginUserId
        {
            get { return FAppContext.sessionDTO == null ? 0 : FAppContext.sessionDTO.globalPref.UserId; }
        }

        public static string LoginUserName
        {
            get { return FAppContext.sessionDTO == null ? string.Empty : FAppContext.sessionDTO.User; }
        }

        /// <summary>
        /// Records a login (iStatus 1) or log-out (2) of the given login id in the login log of the session's company.
        /// </summary>
        public static void SaveLoginUserDetails(int iLoginId, int iStatus, int iLoginFrom)
        {
            CommonMethodsRepository.Query(FAppContext.sessionDTO.CompanyCode,
                "insert into tPay_LoginUserDetails (iLoginId, iStatus, iLoginFrom, dDate) values (@p0, @p1, @p2, getdate())",
                iLoginId, iStatus, iLoginFrom);
        }

        // ---- the chatbot (MobileDialogflow, VelmeTra) ----

        /// <summary>
        /// The code of the logged-in session's company, empty when nobody is logged in.
        /// </summary>
        public static string GetCompanyCode
        {
            get { return FAppContext.sessionDTO == null ? string.Empty : FAppContext.sessionDTO.CompanyCode; }
        }

        /// <summary>
        /// The JSON text as a T (JavaScriptSerializer: objects become Dictionary&lt;string, object&gt;, arrays ArrayList).
        /// </summary>
        public static T JSONToObject<T>(string sJson)
        {
            return new System.Web.Script.Serialization.JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<T>(sJson);
        }

        /// <summary>
        /// The value under the key, null when the dictionary lacks it.
        /// </summary>
        public static object GetDictionaryValue(System.Collections.Generic.Dictionary<string, object> values, string sKey)
        {
            object value;
            return values != null && values.TryGetValue(sKey, out value) ? value : null;
        }

        /// <summary>
        /// The server's temporary folder, ending with a separator.
        /// </summary>
        public static string GetTempPath
        {
            get { return System.IO.Path.GetTempPath(); }
        }

        /// <summary>
        /// The rest of the stream as bytes.
        /// </summary>
        public static byte[] StreamToByteArray(System.IO.Stream stream)
        {
            using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// The master name that a chatbot entity value carries. Entity values of masters are the company code, an
        /// underscore, then the name's UTF-8 bytes, each as two letters A-P (its high and low four bits), which
        /// keeps any name a valid entity value; a value without the company's prefix is the name itself.
        /// </summary>
        public static string GetDecodedItemValuefromAlphabets(string sValue, string sCompanyCode)
        {
            string sItem = sValue ?? string.Empty;
            if (!sItem.StartsWith(sCompanyCode + "_", StringComparison.OrdinalIgnoreCase))
                return sItem;
            sItem = sItem.Substring(sCompanyCode.Length + 1);
            if (sItem.Length % 2 != 0)
                return sItem;
            byte[] bytes = new byte[sItem.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                int high = char.ToUpperInvariant(sItem[2 * i]) - 'A', low = char.ToUpperInvariant(sItem[2 * i + 1]) - 'A';
                if (high < 0 || high > 15 || low < 0 || low > 15)
                    return sItem;
                bytes[i] = (byte)((high << 4) | low);
            }
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
    }
}
