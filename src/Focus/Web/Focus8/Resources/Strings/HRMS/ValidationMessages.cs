/*
 * Exposes the HR validation texts from the embedded ValidationMessages resources, looked up in the
 * current UI culture.
 */
using System.Resources;

namespace Focus.Web.Focus8.Resources.Strings.HRMS
{
    /// <summary>
    /// The validation texts of the HR screens, from ValidationMessages.resx.
    /// </summary>
    public static class ValidationMessages
    {
        /// <summary>
        /// Created once and shared by every property lookup.
        /// </summary>
        private static readonly ResourceManager resourceManager =
            new ResourceManager("Focus.Web.Focus8.Resources.Strings.HRMS.ValidationMessages", typeof(ValidationMessages).Assembly);

        public static string ShiftisnotAssignedforthisDate
        {
            // GetString returns null when the key is absent.
            get { return resourceManager.GetString("ShiftisnotAssignedforthisDate"); }
        }
    }
}
