using log4net;
using System;

namespace Focus.HRMS.DS.Common
{
    /// <summary>
    /// The site's log, written through log4net as configured in ~/log4net.config.
    /// </summary>
    public static class Logger
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Logger));

        public static void Error(string message)
        {
            log.Error(message);
        }

        public static void Error(Exception exception)
        {
            log.Error(exception.Message, exception);
        }

        public static void Info(string message)
        {
            log.Info(message);
        }

        /// <summary>
        /// Logs the message as an error of the given method, at the given file and line.
        /// </summary>
        public static void Error(string message, string method, string file, int line)
        {
            log.Error(string.Format("{0} ({1}, {2}:{3})", message, method, file, line));
        }
    }
}
