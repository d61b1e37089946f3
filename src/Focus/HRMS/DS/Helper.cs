using Focus.HRMS.DS.Repository;
using Focus.Web.Mvc.Session;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Web.Script.Serialization;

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

        /// <summary>
        /// The value as a bool: true, a non-zero number, "True" or "1".
        /// </summary>
        public static bool GetBoolValue(object value)
        {
            if (value is bool)
                return (bool)value;
            bool result;
            if (value is string && bool.TryParse((string)value, out result))
                return result;
            return GetIntValue(value) != 0;
        }

        /// <summary>
        /// Reads JSON as JavaScriptSerializer does: objects as Dictionary&lt;string, object&gt;, arrays as ArrayList,
        /// fractional numbers as decimal.
        /// </summary>
        public static T JSONToObject<T>(string json)
        {
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<T>(json);
        }

        public static string ObjectToJSON(object value)
        {
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(value);
        }

        /// <summary>
        /// The value under the key, or null when the dictionary or the key is missing.
        /// </summary>
        public static object GetDictionaryValue(Dictionary<string, object> dictionary, string key)
        {
            object value;
            return dictionary != null && key != null && dictionary.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// The value of the payroll preference of the session's company (loaded at login), or null when it is not set.
        /// </summary>
        public static object GetPreferenceValue(int iCategoryId, int iFieldId)
        {
            RowValue row = FAppContext.sessionDTO.lstPayPreferences
                .FirstOrDefault(p => GetIntValue(p["iCategoryId"]) == iCategoryId && GetIntValue(p["iFieldId"]) == iFieldId);
            return row == null ? null : row["iValue"];
        }

        /// <summary>
        /// The choices of a combo list as CommonController.GetComboList writes them (JSON of ID and Value).
        /// </summary>
        public static List<IdValuePair<string>> GetComboListFromString(string sComboList)
        {
            return string.IsNullOrEmpty(sComboList) ? new List<IdValuePair<string>>() : JSONToObject<List<IdValuePair<string>>>(sComboList);
        }

        public static byte[] FromBase64String(string value)
        {
            return string.IsNullOrEmpty(value) ? new byte[0] : Convert.FromBase64String(value);
        }

        /// <summary>
        /// The folder for uploads on their way to the file store, ending with a separator.
        /// </summary>
        public static string GetTempPath
        {
            get { return Path.GetTempPath(); }
        }

        /// <summary>
        /// The code of the logged-in session's company.
        /// </summary>
        public static string GetCompanyCode
        {
            get
            {
                if (FAppContext.sessionDTO == null)
                    throw new InvalidOperationException("Nobody is logged in.");
                return FAppContext.sessionDTO.CompanyCode;
            }
        }

        /// <summary>
        /// The rest of the stream as bytes.
        /// </summary>
        public static byte[] StreamToByteArray(Stream stream)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        /// <summary>
        /// The company code of the login; without a login, the company of the connection string DefaultConnection.
        /// </summary>
        public static string LoginCompanyCode
        {
            get
            {
                if (FAppContext.sessionDTO != null && !string.IsNullOrEmpty(FAppContext.sessionDTO.CompanyCode))
                    return FAppContext.sessionDTO.CompanyCode;
                return new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["DefaultConnection"].ConnectionString).InitialCatalog.Substring("Focus8".Length);
            }
        }

        /// <summary>
        /// The id of the logged-in session's company.
        /// </summary>
        public static int GetCompanyID
        {
            get { return FAppContext.sessionDTO == null ? 0 : FAppContext.sessionDTO.globalPref.CompId; }
        }

        /// <summary>
        /// Whether the screens use the Vue page layouts (setting IsVue = 1).
        /// </summary>
        public static bool IsVue
        {
            get { return GetIntValue(ConfigurationManager.AppSettings["IsVue"]) == 1; }
        }

        /// <summary>
        /// The page layout (cPay_Layout) that the logged-in employee sees for the module: its default form layout
        /// (iLayoutType 2); 0 when it has none.
        /// </summary>
        public static int getPageLayoutId_LoginEmp(int iModuleId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(GetCompanyCode,
                "select iLayoutId from cPay_Layout where iModuleId = @p0 and iLayoutType = 2 and bIsDefault = 1 order by iLayoutId", iModuleId);
            return rows.Count > 0 ? GetIntValue(rows[0]["iLayoutId"]) : 0;
        }

        /// <summary>
        /// The role of the login.
        /// </summary>
        public static int GetEmployeeRole()
        {
            return FAppContext.sessionDTO == null ? 0 : FAppContext.sessionDTO.globalPref.iRoleId;
        }

        /// <summary>
        /// The ERP user linked to the employee, 0 when there is none.
        /// </summary>
        public static int GetLoginUserId(int iEmpId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(GetCompanyCode,
                "select iUserId from mPay_Employee where iMasterId = @p0", iEmpId);
            return rows.Count > 0 ? GetIntValue(rows[0]["iUserId"]) : 0;
        }

        /// <summary>
        /// The payroll preferences of the session's company, as loaded at login.
        /// </summary>
        public static Messages.SeetingsResponseMessage GetGlobalPreferencesSettings()
        {
            var preferences = new List<PreferenceValue_DetailsDS>();
            foreach (RowValue row in FAppContext.sessionDTO.lstPayPreferences ?? new List<RowValue>())
                preferences.Add(new PreferenceValue_DetailsDS
                {
                    iCategoryId = GetIntValue(row["iCategoryId"]),
                    iFieldId = GetIntValue(row["iFieldId"]),
                    iValue = GetIntValue(row["iValue"])
                });
            return new Messages.SeetingsResponseMessage { preferenceValue_DetailsDSList = preferences,
                settingsDS = ((Messages.SeetingsResponseMessage)Infrastructure.Factory.GetObject<Service.ISeetingsService>("SeetingsService").FindAll(new Messages.SeetingsRequestMessage())).settingsDS };
        }

        /// <summary>
        /// The value of a combo entry "text|value" (or of a plain value) as an integer.
        /// </summary>
        public static int GetComboValue(string sCombo)
        {
            return GetIntValue(sCombo == null ? null : sCombo.Substring(sCombo.LastIndexOf('|') + 1));
        }

        /// <summary>
        /// The value as a long; null, DBNull and values that are not numbers give 0.
        /// </summary>
        public static long GetLongValue(object value)
        {
            return (long)GetDecimalValue(value);
        }

        /// <summary>
        /// The value as a decimal; null, DBNull and values that are not numbers give 0.
        /// </summary>
        public static decimal GetDecimalValue(object value)
        {
            if (value == null || value == DBNull.Value)
                return 0;
            decimal number;
            if (value is string)
                return decimal.TryParse((string)value, NumberStyles.Number, CultureInfo.InvariantCulture, out number) ? number : 0;
            try
            {
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// The language of the login.
        /// </summary>
        public static int GetLanguageId
        {
            get { return FAppContext.sessionDTO.globalPref.LanguageId; }
        }

        /// <summary>
        /// The company's alternate language: the supported language marked bAlternate; -1 when it has none.
        /// </summary>
        public static int GetAlternateLanguageId
        {
            get
            {
                var rows = CommonMethodsRepository.Query(GetCompanyCode, "select iLanguageId from cCore_LanguageSupported where bAlternate = 1");
                return rows.Count > 0 ? GetIntValue(rows[0]["iLanguageId"]) : -1;
            }
        }

        /// <summary>
        /// Data types of the fields (cCore_Fields.iDataTypeId) that link to masters.
        /// </summary>
        public enum DataType
        {
            ComboMaster = 10,
            ComboMasterParent = 11,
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

        /// <summary>
        /// The packed date formatted with the date pattern sFormat (dd the day, mm or MM the month, yyyy the year);
        /// empty when it is no valid date.
        /// </summary>
        public static string GetShortDateByFormat(long dDate, string sFormat)
        {
            DateTime? date = FPayDate.IntToDate(dDate);
            return date == null ? string.Empty : date.Value.ToString(sFormat.Replace("mm", "MM"), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// All payroll components of the login's company (cPay_Components).
        /// </summary>
        public static IEnumerable<ComponentsDS> GetAllPayrollComponents()
        {
            return ((Messages.ComponentsResMessage)new HRMS.Service.ComponentsService().FindAll(new Messages.RequestMessage())).lstData;
        }
    }
}
