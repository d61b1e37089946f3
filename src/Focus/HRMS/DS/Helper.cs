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
        /// The language of the login (0 the base language).
        /// </summary>
        public static int GetLanguageId
        {
            get { return FAppContext.sessionDTO == null ? 0 : FAppContext.sessionDTO.globalPref.LanguageId; }
        }

        /// <summary>
        /// The id of the logged-in session's company.
        /// </summary>
        public static int GetCompanyID
        {
            get { return GetCompanyId(GetCompanyCode); }
        }

        /// <summary>
        /// The value as a boolean: true, "true" or a number other than 0; null and DBNull give false.
        /// </summary>
        public static bool GetBoolValue(object value)
        {
            bool result;
            if (value is bool)
                return (bool)value;
            if (value is string && bool.TryParse((string)value, out result))
                return result;
            return GetIntValue(value) != 0;
        }
    }
}
