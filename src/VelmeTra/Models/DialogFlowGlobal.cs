/*
 * Appends messages to a log file in the temp folder and exposes appSettings values as static
 * properties. LogFile opens the file in append mode on every call, optionally prefixes a
 * timestamp, and closes everything in finally. WebConfig getters read the configuration on each
 * access and return an empty string or 0 when a key is missing or empty.
 */
using System;
using System.IO;
using System.Web;
using System.Configuration;

namespace VelmeTra.Models
{
    public class DialogFlowGlobal
    {
        public const string AILogFileName = "VelmeTra.txt";
        public static bool LogFile(string sFilename, string sMessage, bool bWriteDateTime = true)
        {
            string logline = string.Empty;
            FileStream logfile = null;
            StreamWriter logwrite = null;
            bool bRet;

            try
            {
                // FileMode.Append creates the file if it does not exist. Path.GetTempPath already
                // ends with a separator on Windows, so the path contains a doubled backslash,
                // which Windows accepts.
                logfile = new FileStream(string.Format("{0}\\{1}", Path.GetTempPath(), sFilename), FileMode.Append, FileAccess.Write);
                logwrite = new StreamWriter(logfile);               
                if (bWriteDateTime)
                {
                    DateTime logtime = DateTime.Now;
                    // Produces a bracketed local timestamp shaped like [yyyy-MM-dd HH:mm:ss:fff].
                    // The year prints all its digits despite the 00 format, and Hour is on the
                    // 24-hour clock.
                    logline = string.Format("[{0:00}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}:{6:000}]",
                        logtime.Year, logtime.Month, logtime.Day, logtime.Hour, logtime.Minute, logtime.Second, logtime.Millisecond);
                }
                // Without a timestamp the line still begins with a single space.
                logline += string.Format(" {0}", sMessage);
                logwrite.WriteLine(logline);
                bRet = true;
            }
            catch (Exception Ex)
            {
                // bRet is true on both paths, so the return value never reports a failed write;
                // errors are absorbed here.
                bRet = true;
            }
            finally
            {
                // Closing the writer first flushes its buffered text and also closes the
                // underlying stream. The separate logfile close covers the case where the stream
                // opened but the writer was never created.
                if (logwrite != null)
                {
                    logwrite.Close();
                    logwrite.Dispose();
                }
                if (logfile != null)
                {
                    logfile.Close();
                    logfile.Dispose();
                }
            }
            return bRet;
        }

    }
    /// <summary>
    /// Each property reads ConfigurationManager.AppSettings on every access, so nothing is cached.
    /// A missing key and an empty value both give the same default.
    /// </summary>
    public class WebConfig
    {
        public static string Password
        {
            get
            {
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["Password"]))
                {
                    return Convert.ToString(ConfigurationManager.AppSettings["Password"]);
                }
                return String.Empty;
            }
        }
        public static string User
        {
            get
            {
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["User"]))
                {
                    return Convert.ToString(ConfigurationManager.AppSettings["User"]);
                }
                return String.Empty;
            }
        }
        public static string CoID
        {
            get
            {
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["CoID"]))
                {
                    return Convert.ToString(ConfigurationManager.AppSettings["CoID"]);
                }
                return String.Empty;
            }
        }
        public static string FocusServer
        {
            get
            {
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["FocusServer"]))
                {
                    return Convert.ToString(ConfigurationManager.AppSettings["FocusServer"]);
                }
                return String.Empty;
            }
        }
        public static int WriteLog
        {
            get
            {
                if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["WriteLog"]))
                {
                    // A non-numeric value such as "yes" makes Convert.ToInt32 throw a
                    // FormatException. A missing or empty value gives 0.
                    return Convert.ToInt32(ConfigurationManager.AppSettings["WriteLog"]);
                }
                return 0;
            }
        }
    }
}
