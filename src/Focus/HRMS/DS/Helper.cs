using System;
using System.Globalization;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// Tolerant conversions shared by the models and controllers.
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
    }
}
